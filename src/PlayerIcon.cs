/*
 * A BaseIcon marked as the player's icon by clearing isBossIcon on Awake.
 */
using UnityEngine;

public class PlayerIcon : BaseIcon
{
    public Color PlayerDifficultyColor;
    public difficultyIcons difficultyPanelObj = default;

    private void Awake()
    {
        Debug.Log("플레이어아이콘 생성");
        isBossIcon = false;
    }
}
