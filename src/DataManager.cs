/*
 * Loads the game's tab-separated balance tables from Resources once at startup into lookup
 * dictionaries and lists. It also exposes the player's saved progress as properties backed by
 * AvoEx.EncryptPrefs. One persistent DataManager.instance is kept across scenes, and its Awake
 * must run before other scripts read the tables. Currency setters clamp the value, save it and
 * post an EventManager event so listeners such as DiaText refresh. Best scores are posted to a
 * server before they are recorded, coin buffs count down once per real-time second, and the
 * Get/Set list methods move whole groups of saved values in and out for UserData snapshots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class DataManager : MonoBehaviour
{
    public bool isCleanVersion;

    public const int Bossnum = 9;
    public const int coinBuffNum = 5;

    public static DataManager instance = null;
    /// <summary>
    /// Maps an attribute name to its levels, and each level to the value from the third column of
    /// Datas; filled only in Awake.
    /// </summary>
    Dictionary<string, Dictionary<int, float>> dataDic = new Dictionary<string, Dictionary<int, float>>();
    /// <summary>
    /// Uses the same keys as dataDic, mapping each level to its integer price from the fourth
    /// column.
    /// </summary>
    Dictionary<string, Dictionary<int, int>> priceDic = new Dictionary<string, Dictionary<int, int>>();
    public Dictionary<string, Dictionary<int, float>> DataDic { get { return dataDic; } }
    public Dictionary<string, Dictionary<int, int>> PriceDic { get { return priceDic; } }
    List<BossData> bossDataList = new List<BossData>();
    List<BossData> sandbackDataList = new List<BossData>();
    List<BossScoreData> bossScoreDataList = new List<BossScoreData>();
    List<DamageScoreData> damageScoreDataList = new List<DamageScoreData>();
    List<RankScoreData> rankScoreDataList = new List<RankScoreData>();
    public List<BossData> BossDataList { get { return bossDataList; } }
    public List<BossData> SandbackDataList { get { return sandbackDataList; } }
    public List<BossScoreData> BossScoreDataList { get { return bossScoreDataList; } }
    public List<DamageScoreData> DamageScoreDataList { get { return damageScoreDataList; } }
    public List<RankScoreData> RankScoreDataList { get { return rankScoreDataList; } }
    private void Awake() {
        // Only the first instance is kept; a later duplicate destroys its own object at once and
        // skips all table loading.
        if (instance) {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        Debug.Log("Device Id : " + SystemInfo.deviceUniqueIdentifier);
        
        int i, j;
        TextAsset ta = Resources.Load<TextAsset>("TextData/Datas");
        // Resource text is percent-escaped, so it is decoded before being split into lines and
        // tab-separated fields.
        string data = WWW.UnEscapeURL(ta.text);
        string[] line = data.Split('\n');

        // Each line needs at least four tab-separated fields: name, level, value, price. A name is
        // registered in both dictionaries before its fields are checked, so a line that fails
        // parsing can still leave an empty entry.
        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            if (!DataDic.ContainsKey(words[0])) {
                DataDic.Add(words[0], new Dictionary<int, float>());
                PriceDic.Add(words[0], new Dictionary<int, int>());
            }
            int lv, price;
            float val;
            if (int.TryParse(words[1], out lv)) {
                // Parsed with the invariant culture so "1.5" reads the same on any device locale;
                // thousands separators are allowed, so "1,200" gives 1200.
                if (float.TryParse(words[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val)) {
                    // A repeated level keeps its first value, and the line is skipped, so its
                    // price is not read either.
                    if (!DataDic[words[0]].ContainsKey(lv))
                        DataDic[words[0]].Add(lv, val);
                    else {
                        Debug.LogWarning("Already Index");
                        continue;
                    }
                } else {
                    Debug.LogWarning("Data Error : " + words[2]);
                    continue;
                }
                // The price is stored only after the value succeeded, so if this parse fails a
                // level can exist in DataDic with no matching PriceDic entry.
                if (int.TryParse(words[3], out price)) {
                    if (!PriceDic[words[0]].ContainsKey(lv))
                        PriceDic[words[0]].Add(lv, price);
                    else {
                        Debug.LogWarning("Already Index");
                        continue;
                    }
                } else {
                    Debug.LogWarning("Data Error : " + words[3]);
                    continue;
                }
            } else {
                Debug.LogWarning("Data Error : " + words[1]);
                continue;
            }
        }

        ta = Resources.Load<TextAsset>("TextData/BossData");
        data = WWW.UnEscapeURL(ta.text);
        line = data.Split('\n');

        // Every line becomes a BossData with no error handling here, so a line that fails to parse
        // throws out of Awake and leaves the later lists unloaded.
        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            bossDataList.Add(new BossData(words));
        }

        // Uses the same row layout and BossData parser as the boss table.
        ta = Resources.Load<TextAsset>("TextData/SandbackData");
        data = WWW.UnEscapeURL(ta.text);
        line = data.Split('\n');

        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            sandbackDataList.Add(new BossData(words));
        }

        ta = Resources.Load<TextAsset>("TextData/BossScoreData");
        data = WWW.UnEscapeURL(ta.text);
        line = data.Split('\n');

        // Columns are the boss index and then the score, both integers.
        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            bossScoreDataList.Add(new BossScoreData(int.Parse(words[0]), int.Parse(words[1])));
        }

        ta = Resources.Load<TextAsset>("TextData/DamageScoreData");
        data = WWW.UnEscapeURL(ta.text);
        line = data.Split('\n');

        // Columns are two invariant-culture floats followed by an integer, passed in order as max,
        // coef and score.
        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            damageScoreDataList.Add(
                new DamageScoreData(
                    float.Parse(words[0], CultureInfo.InvariantCulture),
                    float.Parse(words[1], CultureInfo.InvariantCulture),
                    int.Parse(words[2])));
        }

        ta = Resources.Load<TextAsset>("TextData/RankData");
        data = WWW.UnEscapeURL(ta.text);
        line = data.Split('\n');

        // Columns are an integer threshold and a rank label kept as raw text.
        for (i = 0; i < line.Length; i++) {
            string[] words = line[i].Split('\t');
            rankScoreDataList.Add(
                new RankScoreData(int.Parse(words[0]), words[1]));
        }
    }

    public Sprite avoidSp, beatenSp, attackSp;
    public Sprite[] coinSp;

    /// <summary>
    /// Starts the once-per-second buff countdown, which runs as long as this persistent object
    /// lives, and forces a garbage collection each time the active scene changes.
    /// </summary>
    void Start() {
        StartCoroutine(CoinBuffCoroutine());
        SceneManager.activeSceneChanged += (Scene a, Scene b) => {
            System.GC.Collect();
        };
    }

    #region User Data
    public int FrameIndex {
        get { return AvoEx.EncryptPrefs.GetInt("SaveFrameIndex", 0); }
        set {
            // Clamped to 0..99999 before saving, so setting -5 stores 0. FrameChange is posted
            // after the save, so listeners read the new value.
            value = Mathf.Clamp(value, 0, 99999);
            AvoEx.EncryptPrefs.SetInt("SaveFrameIndex", value);
            EventManager.Instance.EventPost(EVENT_TYPE.FrameChange, this);
        }
    }
    public int Coin {
        get { return AvoEx.EncryptPrefs.GetInt("SaveCoin", 0); }
        set {
            // Coin allows up to 9999999; setting 10000000 stores 9999999 and still posts
            // CoinChange.
            value = Mathf.Clamp(value, 0, 9999999);
            AvoEx.EncryptPrefs.SetInt("SaveCoin", value);
            EventManager.Instance.EventPost(EVENT_TYPE.CoinChange, this);
        }
    }
    public int Dia {
        get { return AvoEx.EncryptPrefs.GetInt("SaveDia", 0); }
        set {
            // The posted DiaChange is what makes DiaText redraw.
            value = Mathf.Clamp(value, 0, 99999);
            AvoEx.EncryptPrefs.SetInt("SaveDia", value);
            EventManager.Instance.EventPost(EVENT_TYPE.DiaChange, this);
        }
    }
    public int LongestCombo {
        get { return AvoEx.EncryptPrefs.GetInt("SaveLongestComboCount", 0); }
        set {
            // Saved without posting any event.
            value = Mathf.Clamp(value, 0, 9999999);
            AvoEx.EncryptPrefs.SetInt("SaveLongestComboCount", value);
        }
    }
    public bool IsFirstTimePlay {
        // Reads as true until something stores false.
        get { return AvoEx.EncryptPrefs.GetBool("IsFirstTime", true); }
        set { AvoEx.EncryptPrefs.SetBool("IsFirstTime", value); }
    }
    public int MaxScore_Challange {
        get { return AvoEx.EncryptPrefs.GetInt("MaxScore_Challange", 0); }
        set {
            // The new value is compared with the last score recorded as sent to the server, not
            // with the local best, and a value at or below that is ignored entirely. Example: with
            // a server best of 120, setting 150 posts MIN 120 and MAX 150, then saves 150 locally.
            if (value > MaxScore_Challange_Server) {
                MaxScore_Challange_Server = value;

                AvoEx.EncryptPrefs.SetInt("MaxScore_Challange", value);
            }
        }
    }

    public int GetWinCountByBossIndex(int index) {
        // Keys are "WinIndex" plus the boss index, such as "WinIndex3"; a missing key reads as 0.
        return AvoEx.EncryptPrefs.GetInt("WinIndex" + index, 0); ;
    }

    public void SetWinCountByBossIndex(int index, int value) {
        AvoEx.EncryptPrefs.SetInt("WinIndex" + index, value);
    }

    public int GetLoseCountByBossIndex(int index) {
        return AvoEx.EncryptPrefs.GetInt("LoseIndex" + index, 0); ;
    }

    public void SetLoseCountByBossIndex(int index, int value) {
        AvoEx.EncryptPrefs.SetInt("LoseIndex" + index, value);
    }

    /// <summary>
    /// The setter does not save directly. It starts a post whose MIN is the currently stored server
    /// score and whose MAX is the new one, and the getter keeps returning the old value until that
    /// request finishes.
    /// </summary>
    public int MaxScore_Challange_Server {
        get { return AvoEx.EncryptPrefs.GetInt("MaxScore_Challange_Server", 0); }
        set {
            StartCoroutine(PostScoreCoroutine(MaxScore_Challange_Server, value));
        }
    }

    IEnumerator PostScoreCoroutine(int min, int max) {
        WWWForm form = new WWWForm();
        form.AddField("MIN", min);
        form.AddField("MAX", max);

        WWW www = new WWW(NetworkingManager.PostScoreUrl, form);
        yield return www;

        // The stored server best advances only after the request has finished.
        AvoEx.EncryptPrefs.SetInt("MaxScore_Challange_Server", max);
    }

    public int MaxScore_Sandback {
        get { return AvoEx.EncryptPrefs.GetInt("MaxScore_Sandback", 0); }
        set {
            // Follows the same flow as the challenge score, using the Sandback keys and
            // PostScoreUrl_Sandback.
            if (value > MaxScore_Sandback_Server) {
                MaxScore_Sandback_Server = value;

                AvoEx.EncryptPrefs.SetInt("MaxScore_Sandback", value);
            }
        }
    }

    public int MaxScore_Sandback_Server {
        get { return AvoEx.EncryptPrefs.GetInt("MaxScore_Sandback_Server", 0); }
        set {
            StartCoroutine(PostSandbackScoreCoroutine(MaxScore_Sandback_Server, value));
        }
    }

    IEnumerator PostSandbackScoreCoroutine(int min, int max) {
        WWWForm form = new WWWForm();
        form.AddField("MIN", min);
        form.AddField("MAX", max);

        WWW www = new WWW(NetworkingManager.PostScoreUrl_Sandback, form);
        yield return www;

        AvoEx.EncryptPrefs.SetInt("MaxScore_Sandback_Server", max);
    }



    /// <summary>
    /// Looks up the attribute's saved level, then that level's row in the table keyed by the enum
    /// name. The level must exist in DataDic, or the lookup throws.
    /// </summary>
    public float GetData(AttributeType type) {
        return DataDic[type.ToString()][GetAttributeLevel(type)];
    }

    /// <summary>
    /// Index 0 always reports Buyed without reading storage; any other index defaults to Cannot
    /// when it was never saved.
    /// </summary>
    public int GetCaseState(int index) {
        if (index == 0)
            return (int)CaseState.Buyed;
        return AvoEx.EncryptPrefs.GetInt(string.Format("SaveCase_{0}", index), (int)CaseState.Cannot);
    }

    /// <summary>
    /// The one-argument form marks the case as bought.
    /// </summary>
    public void SetCaseState(int index) {
        AvoEx.EncryptPrefs.SetInt(string.Format("SaveCase_{0}", index), (int)CaseState.Buyed);
    }

    public void SetCaseState(int index, int value) {
        AvoEx.EncryptPrefs.SetInt(string.Format("SaveCase_{0}", index), value);
    }

    /// <summary>
    /// Saved under the enum name itself, defaulting to level 0.
    /// </summary>
    public int GetAttributeLevel(AttributeType type) {
        return AvoEx.EncryptPrefs.GetInt(type.ToString(), 0) ;
    }

    private void SetAttributeLevel(AttributeType type, int val) {
        AvoEx.EncryptPrefs.SetInt(type.ToString(), val);
    }

    public int GameOverCount {
        get { return AvoEx.EncryptPrefs.GetInt("GameOverCount", 0); }
        set { AvoEx.EncryptPrefs.SetInt("GameOverCount", value); }
    }

    /// <summary>
    /// True only outside the clean version, on odd game-over counts, once at least one boss is
    /// cleared. For example, GameOverCount 3 with ClearBossLevel 1 gives true, and GameOverCount 4
    /// gives false.
    /// </summary>
    public bool CheckInterstitialAds {
        get {
            if (isCleanVersion)
                return false;

            return GameOverCount % 2 == 1 && ClearBossLevel >= 1;
        }
    }

    public int GetCoinBuffTime(int index) {
        return AvoEx.EncryptPrefs.GetInt("CoinBuff_" + index, 0);
    }

    public void SetCoinBuffTime(int index, int val) {
        AvoEx.EncryptPrefs.SetInt("CoinBuff_" + index, val);
    }

    /// <summary>
    /// Every real-time second, so unaffected by Time.timeScale, this decrements only the highest
    /// running paid buff, searching from D down to A. The Admob buff counts down only when no paid
    /// buff is running, so paid time is spent first. AdsBuffCoolText.Cool also drops by one while
    /// it is above zero.
    /// </summary>
    IEnumerator CoinBuffCoroutine() {
        while (true) {
            int i;
            bool noPaidBuffRunning = true;
            for (i = (int)CoinBuffType.D; i >= (int)CoinBuffType.A; i--) {
                int time = GetCoinBuffTime(i);
                if (time > 0) {
                    SetCoinBuffTime(i, time - 1);
                    noPaidBuffRunning = false;
                    break;
                }
            }
            if (noPaidBuffRunning) {
                int adBuffTime = GetCoinBuffTime((int)CoinBuffType.Admob);
                if (adBuffTime > 0)
                    SetCoinBuffTime((int)CoinBuffType.Admob, adBuffTime - 1);
            }

            if (AdsBuffCoolText.Cool > 0)
                AdsBuffCoolText.Cool -= 1;
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    /// <summary>
    /// Mirrors the countdown priority. The highest running paid buff wins and gives 2 × (index +
    /// 1), so index 1 gives 4; otherwise a running Admob buff gives 1.5, and no buff gives 1.
    /// </summary>
    public float GetCoinBuffValue() {
        for (int i = (int)CoinBuffType.D; i >= (int)CoinBuffType.A; i--) {
            if (GetCoinBuffTime(i) > 0) {
                return 2 * (i + 1);
            }
        }
        if (GetCoinBuffTime((int)CoinBuffType.Admob) > 0)
            return 1.5f;
        return 1f;
    }

    public List<int> GetLevelList() {
        List<int> list = new List<int>();

        // Casting 0..count-1 to AttributeType relies on the enum values being consecutive from 0
        // in declaration order.
        int count = System.Enum.GetNames(typeof(AttributeType)).Length;
        for (int i = 0; i < count; i++) {
            list.Add(GetAttributeLevel((AttributeType)i));
        }

        return list;
    }

    public List<int> GetCaseStateList() {
        List<int> list = new List<int>();

        // Covers ten case slots, indices 0 through 9, and slot 0 always reads as Buyed.
        for (int i = 0; i < 10; i++) {
            list.Add(GetCaseState(i));
        }

        return list;
    }

    public List<int> GetPvPWinList() {
        List<int> list = new List<int>();

        // Covers nine boss indices, the same count as Bossnum.
        for (int i = 0; i < 9; i++) {
            list.Add(GetWinCountByBossIndex(i));
        }

        return list;
    }

    public List<int> GetPvPLoseList() {
        List<int> list = new List<int>();

        for (int i = 0; i < 9; i++) {
            list.Add(GetLoseCountByBossIndex(i));
        }

        return list;
    }

    /// <summary>
    /// Writes as many entries as the list holds, so a shorter list leaves higher indices unchanged;
    /// the other Set*List methods except SetDailyRewardList behave the same way.
    /// </summary>
    public void SetPvPWinList(List<int> list) {
        for (int i = 0; i < list.Count; i++) {
            SetWinCountByBossIndex(i, list[i]);
        }
    }

    public void SetPvPLoseList(List<int> list) {
        for (int i = 0; i < list.Count; i++) {
            SetLoseCountByBossIndex(i, list[i]);
        }
    }

    /// <summary>
    /// Sets every attribute level to 80, after which GetData throws for any attribute whose table
    /// has no level 80.
    /// </summary>
    public void SetCheatLevel() {
        int count = System.Enum.GetNames(typeof(AttributeType)).Length;
        for (int i = 0; i < count; i++) {
            SetAttributeLevel((AttributeType)i, 80);
        }
    }

    public void SetLevelList(List<int> list) {
        // Shares GetLevelList's enum-order assumption: list position i becomes attribute i.
        for (int i = 0; i < list.Count; i++) {
            SetAttributeLevel((AttributeType)i, list[i]);
        }
    }

    public List<int> GetCoinBuffTimeList() {
        List<int> list = new List<int>();

        // coinBuffNum fixes the stored buff slots at indices 0 to 4.
        for (int i = 0; i < coinBuffNum; i++) {
            list.Add(GetCoinBuffTime(i));
        }

        return list;
    }

    public void SetCoinBuffTimeList(List<int> list) {
        for (int i = 0; i < list.Count; i++) {
            SetCoinBuffTime(i, list[i]);
        }
    }

    public void SetCaseStateList(List<int> list) {
        for (int i = 0; i < list.Count; i++) {
            SetCaseState(i, list[i]);
        }
    }

    /// <summary>
    /// Reads the flag twice, once for the log and once for the result; a stored 1 means true and
    /// anything else means false.
    /// </summary>
    public static bool IsIAPUser { get { Debug.Log("IAP User : " + (AvoEx.EncryptPrefs.GetInt("IAPUser", 0) == 1)); return AvoEx.EncryptPrefs.GetInt("IAPUser", 0) == 1; } }
    public static string PlayerName { get { return AvoEx.EncryptPrefs.GetString("PlayerName", "Player1"); } set { AvoEx.EncryptPrefs.SetString("PlayerName", value); } }
    /// <summary>
    /// Clamped to 0..9 on both read and write, so a saved value of 12 reads as 9.
    /// </summary>
    public static int ClearBossLevel { get { return Mathf.Clamp(AvoEx.EncryptPrefs.GetInt("ClearBossLevel", 0), 0, 9) ; } set { AvoEx.EncryptPrefs.SetInt("ClearBossLevel", Mathf.Clamp(value, 0, 9)); } }
    #endregion

    /// <summary>
    /// Stored under "DailyReward_" keys; a missing entry reads as an empty string.
    /// </summary>
    public string GetHotTimeData(int index) {
        return AvoEx.EncryptPrefs.GetString(string.Format("DailyReward_{0}", index), string.Empty);
    }
    public void SetHotTimeData(int index, string value) {
        AvoEx.EncryptPrefs.SetString(string.Format("DailyReward_{0}", index), value);
    }

    public List<string> GetDailyRewardList() {
        List<string> list = new List<string>();

        for (int i = 0; i < 3; i++) {
            list.Add(GetHotTimeData(i));
        }

        return list;
    }

    public void SetDailyRewardList(List<string> list) {
        // Always writes three entries, so the list must hold at least three.
        for (int i = 0; i < 3; i++) {
            SetHotTimeData(i, list[i]);
        }
    }
}

/// <summary>
/// Bundles the saved values gathered by the Get*List methods and scalar properties. The constructor
/// keeps the given list references rather than copying them.
/// </summary>
public class UserData
{
    public List<int> levelList;
    public List<int> coinBuffTimeList;
    public List<int> caseStateList;
    public List<int> winList;
    public List<int> loseList;
    public List<string> dailyRewardList;
    public bool isIAPUser;
    public bool isFirstTimePlay;
    public string playerName;
    public int maxScoreChallange;
    public int maxScoreSandback;
    public int coin;
    public int clearBossLevel;

    public UserData(List<int> levelList,
                    List<int> coinBuffTimeList,
                    List<int> caseStateList,
                    List<int> winList,
                    List<int> loseList,
                    List<string> dailyRewardList,
                    bool isIAPUser,
                    bool isFirstTimePlay,
                    string playerName,
                    int maxScoreChallange,
                    int maxScoreSandback,
                    int coin,
                    int clearBossLevel) {

        this.levelList = levelList;
        this.coinBuffTimeList = coinBuffTimeList;
        this.isIAPUser = isIAPUser;
        this.caseStateList = caseStateList;
        this.isFirstTimePlay = isFirstTimePlay;
        this.playerName = playerName;
        this.maxScoreChallange = maxScoreChallange;
        this.maxScoreSandback = maxScoreSandback;
        this.coin = coin;
        this.clearBossLevel = clearBossLevel;
        this.dailyRewardList = dailyRewardList;
        this.winList = winList;
        this.loseList = loseList;
    }
}

public class BossData
{
    public int index;
    public float maxHp;
    public float beatenPower;
    public float autoPower;
    public float avoidPercent;
    public string name;

    /// <summary>
    /// Reads the fields in row order: index, name, maxHp, beatenPower, autoPower, avoidPercent.
    /// Floats use the invariant culture, and any field that fails to parse throws.
    /// </summary>
    public BossData(string[] words) {
        index = int.Parse(words[0]);
        name = words[1];
        maxHp = float.Parse(words[2], CultureInfo.InvariantCulture);
        beatenPower = float.Parse(words[3], CultureInfo.InvariantCulture);
        autoPower = float.Parse(words[4], CultureInfo.InvariantCulture);
        avoidPercent = float.Parse(words[5], CultureInfo.InvariantCulture);
    }
}

public class BossScoreData
{
    public int index;
    public int score;

    public BossScoreData(int index, int score) {
        this.index = index;
        this.score = score;
    }
}

/// <summary>
/// Holds one RankData row: an integer max threshold and its rank label.
/// </summary>
public class RankScoreData
{
    public int max;
    public string rankStr;

    public RankScoreData(int max, string rankStr) {
        this.max = max;
        this.rankStr = rankStr;
    }
}

/// <summary>
/// Holds one DamageScoreData row: float max and coef with an integer score.
/// </summary>
public class DamageScoreData
{
    public float max;
    public float coef;
    public int score;

    public DamageScoreData(float max, float coef, int score) {
        this.max = max;
        this.coef = coef;
        this.score = score;
    }
}
