using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent rewarded video ads (Unity Ads). Each reward is given only when the ad was watched to
/// the end.
/// </summary>
public class UnityAdsManager_Rewarded : MonoBehaviour
{
    public static UnityAdsManager_Rewarded instance;

    public string gameId = "0000000";
    public string placementId = "rewardedVideo";

    // Seconds of the X1.5 coin buff one ad gives, and the wait before the next one.
    public int coinBuffTime = 1800;
    public int coinBuffCool = 600;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        Advertisement.Initialize(gameId);
    }

    public bool RewardAdsReady()
    {
        return Advertisement.IsReady(placementId);
    }

    /// <summary>
    /// Pre-fight buff: the first or the second buff GameManager offered.
    /// </summary>
    public void GetBuff(bool first)
    {
        ShowRewardAds(() =>
        {
            if (GameManager.instance && BuffManager.instance)
                BuffManager.instance.AddBuffIcon(first ? GameManager.instance.buffAtt1 : GameManager.instance.buffAtt2);
        });
    }

    public void ContinueGame()
    {
        ShowRewardAds(() =>
        {
            if (GameManager.instance)
                GameManager.instance.ContinueGame();
        });
    }

    public void ShowCoinBuffRewardAds()
    {
        ShowRewardAds(() =>
        {
            int index = (int)CoinBuffType.Admob;
            DataManager.instance.SetCoinBuffTime(index, DataManager.instance.GetCoinBuffTime(index) + coinBuffTime);
            AdsBuffCoolText.Cool = coinBuffCool;
        });
    }

    void ShowRewardAds(Action reward)
    {
        if (!RewardAdsReady())
        {
            Debug.Log("Rewarded ad not ready");
            return;
        }

        Advertisement.Show(placementId, new ShowOptions
        {
            resultCallback = result =>
            {
                Debug.Log("Rewarded ad : " + result);
                if (result == ShowResult.Finished)
                    reward();
            }
        });
    }
}
