/*
 * Drives the options screen: backing up and restoring player progress on a server, redeeming
 * coupons, and changing language and player name. Backup and restore are static coroutines. They
 * first wait for Google Play login, then subscribe a result handler to
 * SelreDexRest.OnRalvarenResponse and post with a request id: 1 for save, 2 for restore, 3 for
 * coupon. Every handler sees every response, ignores ids that are not its own, and unsubscribes
 * itself when its id arrives, so it must be attached before post is called. A save sends a
 * UserData snapshot of DataManager as URL-escaped JSON, and a restore reverses that and writes
 * each field back. Restores started from the UI are limited by an encrypted timestamp to one per
 * LoadDelayHour hours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using AvoEx;

public class OptionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without a duplicate check, so with several OptionManager objects it points
    /// at the one that woke last.
    /// </summary>
    public static OptionManager instance = null;
    public GameObject[] couponObjs;
    public GameObject confirmPanelObj_Load;
    public GameObject confirmPanelObj_Save;

    /// <summary>
    /// The minimum number of hours between two UI-started restores; it is also the format argument
    /// of the "too soon" message.
    /// </summary>
    public const int LoadDelayHour = 8; // 8시간
    /// <summary>
    /// Set by LoadResult_noMsg when the server reports no stored backup (info 1 or detail "null");
    /// nothing in this class sets it back to false.
    /// </summary>
    public static bool isRealFirstTimePlayer = false;

    public InputField couponInput;
    public InputField playerNameInput;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Pre-fills the name field with the stored name; ChangePlayerName writes the field back.
        playerNameInput.text = DataManager.PlayerName;
    }

    /// <summary>
    /// Stores the chosen language and reloads the "Setting" scene, so text that is set in Start
    /// methods is built again in the new language.
    /// </summary>
    public void ChangeLanguage(SystemLanguage language)
    {
        LocalizeManager.Instance.systemLanguage = language;

        SceneManager.LoadScene("Setting");
    }

    // 데이터 백업
    public void DataSave()
    {
        // The confirm panel closes at once while the coroutine keeps running; the result message
        // comes later from SaveResult.
        StartCoroutine(SaveCoroutine(true));
        confirmPanelObj_Save.SetActive(false);
    }

    /// <summary>
    /// Being static, it can be started by any MonoBehaviour. onMsg picks between SaveResult, which
    /// shows a success or fail message, and the silent SaveResult_noMsg.
    /// </summary>
    public static IEnumerator SaveCoroutine(bool onMsg)
    {
        GooglePlayManager.Instance.TryLogin();
        // Suspends until login succeeds; while IsLogin stays false, nothing is posted and the
        // coroutine keeps waiting.
        yield return new WaitUntil(() => GooglePlayManager.IsLogin);

        SelreDexRest madRest = SelreDexRest.Instance;

        if (onMsg)
        {
            // Subscribed before post, so the id 1 response is caught. Each call adds one
            // subscription, and each handler run removes one.
            madRest.OnRalvarenResponse += SaveResult;
        }
        else
        {
            madRest.OnRalvarenResponse += SaveResult_noMsg;
        }
        // Sends the server-side max scores (the *_Server values), not the local ones. LoadResult
        // restores these same fields in the same roles.
        UserData data = new UserData(DataManager.instance.GetLevelList(), DataManager.instance.GetCoinBuffTimeList(), DataManager.instance.GetCaseStateList(), DataManager.instance.GetPvPWinList(), DataManager.instance.GetPvPLoseList(), DataManager.instance.GetDailyRewardList(), DataManager.IsIAPUser, DataManager.instance.IsFirstTimePlay, DataManager.PlayerName, DataManager.instance.MaxScore_Challange_Server, DataManager.instance.MaxScore_Sandback_Server, DataManager.instance.Coin, DataManager.ClearBossLevel);

        string jsonData = JsonUtility.ToJson(data);

        // URL-escaping lets the JSON travel as a plain string field inside the outer DataSavePost
        // JSON (a quote becomes %22). LoadResult undoes it with UnEscapeURL.
        jsonData = WWW.EscapeURL(jsonData);

        madRest.post(1, "userDataBackup", JsonUtility.ToJson(new DataSavePost(GooglePlayManager.GooglePlayId, jsonData)));
    }

    private static void SaveResult(int id, string resJson)
    {
        SelreDexRest m = SelreDexRest.Instance;
        // Because all subscribers receive every response, handlers for other ids return here and
        // stay subscribed.
        if (id != 1) return;
        m.OnRalvarenResponse -= SaveResult; // 콜백 제거

        // A null or empty body counts as failure. Any non-empty body is reported as success
        // without being parsed.
        if (resJson != null)
        {
            if (resJson.Length > 0)
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Save_Success));
                Debug.Log(resJson);
            }
            else
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Save_Fail));
                Debug.Log("Fail..");
            }
        }
        else
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Save_Fail));
            Debug.Log("Fail..");
        }
    }

    private static void SaveResult_noMsg(int id, string resJson)
    {
        SelreDexRest m = SelreDexRest.Instance;
        // Silent counterpart of SaveResult: on its own id it only removes itself.
        if (id != 1) return;
        m.OnRalvarenResponse -= SaveResult_noMsg; // 콜백 제거
    }


    /// <summary>
    /// Time of the last UI restore, stored encrypted as DateTime.ToString text in the current
    /// culture. An empty string means no restore has happened yet.
    /// </summary>
    private string PrevLoadTime
    {
        get { return EncryptPrefs.GetString("PrevLoadTime", string.Empty); }

        set { EncryptPrefs.SetString("PrevLoadTime", value); }
    }

    // 데이터 복구
    public void DataLoad()
    {
        confirmPanelObj_Load.SetActive(false);

        // The time is saved before the request is sent, so the waiting period starts whatever the
        // outcome of the restore.
        if (PrevLoadTime.Equals(string.Empty))
        {
            PrevLoadTime = DateTime.Now.ToString();
            StartCoroutine(LoadCoroutine(true));
        }
        else
        {
            // Example: last restore at 10:00 gives an earliest next time of 18:00. At 15:00
            // prevDateTime is still ahead, so the message is shown with 8. Parse reads the same
            // culture format that ToString wrote.
            DateTime prevDateTime = DateTime.Parse(PrevLoadTime).AddHours(LoadDelayHour);
            DateTime currentDateTime = DateTime.Now;

            if (prevDateTime > currentDateTime)
            {
                WarningCanvas.instance.OnMessage(string.Format(LocalizeManager.GetText(Localize.Msg_Menu_Option_Load_Fail_Time), LoadDelayHour));
            }
            else
            {
                PrevLoadTime = DateTime.Now.ToString();
                StartCoroutine(LoadCoroutine(true));
            }
        }
    }

    /// <summary>
    /// Same login wait and handler choice as SaveCoroutine; the id 2 request carries only the user
    /// id.
    /// </summary>
    public static IEnumerator LoadCoroutine(bool onMsg)
    {
        GooglePlayManager.Instance.TryLogin();
        yield return new WaitUntil(() => GooglePlayManager.IsLogin);

        SelreDexRest madRest = SelreDexRest.Instance;

        if (onMsg)
        {
            madRest.OnRalvarenResponse += LoadResult;
        }
        else
        {
            madRest.OnRalvarenResponse += LoadResult_noMsg;
        }
        madRest.post(2, "userDataRestore", JsonUtility.ToJson(new DataLoadPost(GooglePlayManager.GooglePlayId)));
    }

    private static void LoadResult(int id, string resJson)
    {
        SelreDexRest m = SelreDexRest.Instance;
        if (id != 2) return;
        m.OnRalvarenResponse -= LoadResult; // 콜백 제거

        if (resJson != null)
        {
            // Success needs a non-empty body whose info parses as 0. The body is parsed a second
            // time below to read detail.
            if (resJson.Length > 0 && JsonUtility.FromJson<DataResponse>(resJson).info == 0)
            {
                Debug.Log("Success..");
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Load_Success));

                DataResponse response = JsonUtility.FromJson<DataResponse>(resJson);

                // Reverses the escaping from SaveCoroutine so that detail can be parsed as
                // UserData.
                response.detail = WWW.UnEscapeURL(response.detail);

                UserData data = JsonUtility.FromJson<UserData>(response.detail);

                DataManager.instance.SetLevelList(data.levelList);
                DataManager.instance.SetCoinBuffTimeList(data.coinBuffTimeList);
                DataManager.instance.SetCaseStateList(data.caseStateList);
                DataManager.instance.SetPvPWinList(data.winList);
                DataManager.instance.SetPvPLoseList(data.loseList);
                DataManager.instance.SetDailyRewardList(data.dailyRewardList);
                DataManager.instance.IsFirstTimePlay = data.isFirstTimePlay;
                DataManager.PlayerName = data.playerName;
                // Local and server max scores both get the restored value, so they match after a
                // restore.
                DataManager.instance.MaxScore_Challange = DataManager.instance.MaxScore_Challange_Server = data.maxScoreChallange;
                DataManager.instance.MaxScore_Sandback = DataManager.instance.MaxScore_Sandback_Server = data.maxScoreSandback;
                DataManager.instance.Coin = data.coin;
                DataManager.ClearBossLevel = data.clearBossLevel;

                // Only a true flag is applied; a backup with false leaves an existing IAPUser pref
                // unchanged.
                if (data.isIAPUser)
                {
                    EncryptPrefs.SetInt("IAPUser", 1);

                    // Unity object truthiness: this is also false when the ads manager object has
                    // been destroyed.
                    if (GoogleAdsManager.instance)
                    {
                        GoogleAdsManager.instance.HideBannerView();
                    }
                }
            }
            else
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Load_Fail));
                Debug.Log("Fail..");
            }
        }
        else
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Menu_Option_Load_Fail));
            Debug.Log("Fail..");
        }
    }

    /// <summary>
    /// Silent restore. Instead of showing messages, it treats detail "null" or info 1 as "no
    /// backup" and flags a first-time player.
    /// </summary>
    private static void LoadResult_noMsg(int id, string resJson)
    {
        SelreDexRest m = SelreDexRest.Instance;
        if (id != 2) return;
        m.OnRalvarenResponse -= LoadResult_noMsg; // 콜백 제거

        if (resJson != null)
        {
            if (resJson.Length > 0)
            {
                DataResponse response = JsonUtility.FromJson<DataResponse>(resJson);

                // A backup is applied only when info is 0 and detail is not the text "null". An
                // info value other than 0 or 1 with real detail changes nothing.
                if (response.info == 0 && !response.detail.Equals("null"))
                {
                    response.detail = WWW.UnEscapeURL(response.detail);

                    UserData data = JsonUtility.FromJson<UserData>(response.detail);

                    DataManager.instance.SetLevelList(data.levelList);
                    DataManager.instance.SetCoinBuffTimeList(data.coinBuffTimeList);
                    DataManager.instance.SetCaseStateList(data.caseStateList);
                    DataManager.instance.SetPvPWinList(data.winList);
                    DataManager.instance.SetPvPLoseList(data.loseList);
                    DataManager.instance.SetDailyRewardList(data.dailyRewardList);
                    DataManager.instance.IsFirstTimePlay = data.isFirstTimePlay;
                    DataManager.PlayerName = data.playerName;
                    DataManager.instance.MaxScore_Challange = DataManager.instance.MaxScore_Challange_Server = data.maxScoreChallange;
                    DataManager.instance.MaxScore_Sandback = DataManager.instance.MaxScore_Sandback_Server = data.maxScoreSandback;
                    DataManager.instance.Coin = data.coin;
                    DataManager.ClearBossLevel = data.clearBossLevel;

                    if (data.isIAPUser)
                    {
                        EncryptPrefs.SetInt("IAPUser", 1);

                        if (GoogleAdsManager.instance)
                        {
                            GoogleAdsManager.instance.HideBannerView();
                        }
                    }
                }
                else if (response.info == 1 || response.detail.Equals("null"))
                {
                    isRealFirstTimePlayer = true;
                }
            }
            else
            {
                Debug.Log("Fail..");
            }
        }
        else
        {
            Debug.Log("Fail..");
        }
    }

    // 쿠폰 제출
    public void SubmitCoupon()
    {
        SelreDexRest m = SelreDexRest.Instance;
        // Each submit adds one CouponResult subscription, and the id 3 response removes it. The
        // field is cleared right after posting, so the code sent is the text at click time.
        m.OnRalvarenResponse += CouponResult;

        m.post(3, "confirmCoupon", JsonUtility.ToJson(new CouponPost(GooglePlayManager.GooglePlayId, couponInput.text)));

        couponInput.text = string.Empty;
    }

    // 다른 게임 버튼
    public void MoreGameBtn()
    {
        // Opens a store page that lists other games, in the device browser or store app.
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    /// <summary>
    /// Handles the id 3 coupon response. detail picks the outcome: 0 grants coins, 1 invalid, 2
    /// already used, 3 error. Any other value shows nothing.
    /// </summary>
    public void CouponResult(int id, string resJson)
    {
        SelreDexRest m = SelreDexRest.Instance;
        if (id != 3) return;
        m.OnRalvarenResponse -= CouponResult; // 콜백 제거

        if (resJson != null)
        {
            if (resJson.Length > 0)
            {
                CouponResponse response = JsonUtility.FromJson<CouponResponse>(resJson);

                switch (response.detail)
                {
                    case 0:

                        // item carries the coin amount as text. For example, "500" adds 500 coins,
                        // and the success message ends with 500.
                        int resCoin = int.Parse(response.item);
                        DataManager.instance.Coin += resCoin;
                        WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Success) + resCoin);
                        break;

                    case 1:

                        WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Invalid));
                        break;

                    case 2:

                        WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Used));
                        break;

                    case 3:

                        WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Error));
                        break;
                }
            }
            else
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Fail));
                Debug.Log("Fail..");
            }
        }
        else
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Coupon_Fail));
            Debug.Log("Fail..");
        }
    }

    /// <summary>
    /// Stores the field text as entered, including empty text.
    /// </summary>
    public void ChangePlayerName()
    {
        DataManager.PlayerName = playerNameInput.text;
    }
}

/// <summary>
/// Request body for "userDataBackup": the user id plus the URL-escaped UserData JSON.
/// </summary>
[Serializable]
public class DataSavePost
{
    public string uid;
    public string data;

    public DataSavePost(string uid, string data)
    {
        this.uid = uid;
        this.data = data;
    }
}

/// <summary>
/// Request body for "userDataRestore": only the user id.
/// </summary>
[Serializable]
public class DataLoadPost
{
    // 유저 구분 아이디
    public string uid;

    public DataLoadPost(string uid)
    {
        this.uid = uid;
    }
}

/// <summary>
/// Reply shape for backup and restore. This class reads info (0 means data found; 1 means no data
/// in the silent path) and detail (escaped UserData JSON or "null").
/// </summary>
[Serializable]
public class DataResponse
{
    public bool success;
    public int info;
    public string detail;
    public long currentTime;
}

/// <summary>
/// The constructor takes userId first, but the fields declare coupon first, so the JSON lists
/// coupon before userId.
/// </summary>
[Serializable]
public class CouponPost
{
    public string coupon;
    public string userId;

    public CouponPost(string userId, string coupon)
    {
        this.coupon = coupon;
        this.userId = userId;
    }
}

/// <summary>
/// Coupon reply: detail is the result code switched on in CouponResult, and item is the coin amount
/// as a string.
/// </summary>
[Serializable]
public class CouponResponse
{
    public bool success;
    public string item;
    public int detail;
}
