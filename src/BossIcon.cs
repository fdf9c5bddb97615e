/*
 * Boss menu icon that shows its lock image and hides its difficulty panel until the boss is
 * unlocked.
 */
using UnityEngine;

public class BossIcon : BaseIcon
{
    public GameObject lockImageObj;
    public int levelIndex;
    public int localizeIndex;
    public Color bossDifficultyColor;
    public difficultyIcons difficultyPanelObj;

    void Start()
    {
        isBossIcon = true;
        // Locked while ClearBossLevel is below levelIndex; for example, ClearBossLevel 2 locks
        // levelIndex 3 and above.
        lockImageObj.SetActive(DataManager.ClearBossLevel < levelIndex);
        difficultyPanelObj.gameObject.SetActive(!lockImageObj.activeSelf);
    }
}
