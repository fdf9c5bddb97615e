/*
 * Boss selection screen built on the circular menu. It opens rotated by the cleared boss level and
 * fills the info panel for the front icon. It loads the Play scene only for an unlocked boss.
 * Locked bosses show "?" and, when played, a warning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BossSceneManager : CircularSceneManager
{
    public Text titleText;
    public Text maxHpText;
    public Text powerText;
    public Text avoidText;
    public Text difficultyText;
    public Text pvpText;

    public Text playerNameText;

    public static BossSceneManager instance;

    /// <summary>
    /// Set before base.Awake, which finds the icons by name and builds the circle positions.
    /// </summary>
    protected override void Awake()
    {
        instance = this;
       
        base.Awake();
    }

    protected override void Start()
    {
        playerNameText.text = DataManager.PlayerName;

        // With 10 icons and ClearBossLevel 3, curIndex is 7 and curIndex_reverse is 3; with
        // ClearBossLevel 0, both are 0.
        curIndex = (objs.Count - DataManager.ClearBossLevel) % objs.Count;
        // Places icons straight into their slots so Update does not animate them from the layout
        // that Awake set.
        for (int i = 0; i < num; i++)
        {
            int index = (i + curIndex) % objs.Count;
            objs[i].anchoredPosition = anchoredPosList[index];
        }
        base.Start();
    }

    protected override void UpdatePanel()
    {
        int index = (icons[curIndex_reverse] as BossIcon).levelIndex;

        int winCount = DataManager.instance.GetWinCountByBossIndex(index);
        int loseCount = DataManager.instance.GetLoseCountByBossIndex(index);

        if ((icons[curIndex_reverse] as BossIcon).lockImageObj.activeInHierarchy)
        {
            titleText.text = "?";
            maxHpText.text = string.Empty;
            powerText.text = string.Empty;
            avoidText.text = string.Empty;
            pvpText.text = string.Empty;
        }
        else
        {
            // Boss data is indexed by the icon's position in the list, not by its levelIndex.
            BossData data = DataManager.instance.BossDataList[curIndex_reverse];

            titleText.text = LocalizeManager.GetText((icons[curIndex_reverse] as BossIcon).localizeIndex);
            // The shown health is three times the stored maxHp.
            maxHpText.text = LocalizeManager.GetText(21) + " : " + (data.maxHp*3f).ToString();
            powerText.text = LocalizeManager.GetText(19) + " : " + data.beatenPower.ToString();
            avoidText.text = LocalizeManager.GetText(96) + " : " + Mathf.Abs (data.avoidPercent).ToString() + "%";
            // Win rate is 0 when no matches are recorded, which avoids a division by zero; 3 wins
            // and 1 loss format as 75 percent.
            pvpText.text = LocalizeManager.GetText(125) + winCount.ToString() + LocalizeManager.GetText(132) + loseCount.ToString() + LocalizeManager.GetText(133) + LocalizeManager.GetText(126) + (winCount+loseCount == 0 ? 0 : (float)winCount/(winCount+loseCount)).ToString("P0") + ")";

        }
    }


    public void PlayBtn()
    {
        if ((icons[curIndex_reverse] as BossIcon).lockImageObj.activeInHierarchy)
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(95));
            return;
        }

        // Resets the knockdown count and stores the chosen boss's levelIndex for the Play scene to
        // read.
        TempDatas.knockDownCount = 0;
        TempDatas.startBossIndex = (icons[curIndex_reverse] as BossIcon).levelIndex;
        SceneManager.LoadScene("Play");
    }
}
