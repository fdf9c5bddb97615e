/*
 * Fills a Text with the player's rank for challenge or sandback mode. It posts the mode's
 * server-side best score and reads Total from the JSON reply. When Total is 1, it also posts the
 * player's name and score to the mode's ranker URL and asks MenuController to restart its ranker
 * coroutine. It then writes the localized rank line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankText : MonoBehaviour
{
    public bool isChallangeRank = true;

    private IEnumerator Start()
    {
        WWWForm form = new WWWForm();
        int score = isChallangeRank ? DataManager.instance.MaxScore_Challange_Server : DataManager.instance.MaxScore_Sandback_Server;
        form.AddField("MaxScore", score);
        string url = isChallangeRank ? NetworkingManager.GetRankUrl_Challange : NetworkingManager.GetRankUrl_Sandback;
        WWW www = new WWW(url, form);

        yield return www;

        // The reply is parsed without a status check; Total feeds both the branch below and the
        // final text.
        RankData data = JsonUtility.FromJson<RankData>(www.text);

        if (data.Total == 1)
        {
            form = new WWWForm();
            form.AddField("PLAYERID", DataManager.PlayerName);

            if (isChallangeRank)
            {
                form.AddField("PLAYERSCORE", DataManager.instance.MaxScore_Challange_Server);
                // RANK is always sent as 0; only the name and the score come from player data.
                form.AddField("RANK", 0);

                www = new WWW(NetworkingManager.SetChallangeRankerUrl, form);
            }
            else
            {
                form.AddField("PLAYERSCORE", DataManager.instance.MaxScore_Sandback_Server);
                form.AddField("RANK", 0);

                www = new WWW(NetworkingManager.SetSandbackRankerUrl, form);
            }

            yield return www;

            Debug.Log(www.text);

            // The ranker refresh runs only when a MenuController exists in the current scene.
            if (MenuController.instance != null)
            {
                MenuController.instance.StartRankerCoroutine();
            }
        }

        GetComponent<Text>().font = LocalizeManager.Instance.UseFont;

        // Both modes use the Ranking_Challange_Info format, with Total first and the mode's server
        // score second; only the score differs.
        GetComponent<Text>().text = isChallangeRank ?
        string.Format(LocalizeManager.GetText(Localize.Ranking_Challange_Info), data.Total, DataManager.instance.MaxScore_Challange_Server)
        :
        string.Format(LocalizeManager.GetText(Localize.Ranking_Challange_Info), data.Total, DataManager.instance.MaxScore_Sandback_Server);
    }
}
