/*
 * Holds the game's shared string constants and name arrays: PlayerPrefs keys, CSV data resource
 * paths, scene names, Animator trigger names and share or store links. Nothing here is computed.
 * Other code looks these values up by field name, so changing a value changes which stored entry,
 * asset, scene or Animator parameter is used. Data saved under an old PlayerPrefs key is not found
 * after its value changes.
 */
using UnityEngine;

//Contain key data or variable.
public class Cons
{
    //아폴로 앱 시리얼 ID
    public const string MobviApplicationId = "";
    //mob 앱 키
    public const string MobviAppKey = "YOUR_MOBVISTA_APP_KEY";
    //mob 계정 아이디
    public const string MobviAppId = "YOUR_MOBVISTA_APP_ID";
    //mob 전면 배너광고 key
    public const string MobvistarUnitId = "YOUR_MOBVISTA_UNIT_ID";

    //PlayerPrefs Key Value
    public const string AudioVolume = "AudioVolume";
    public const string CoinKey = "SaveCoin";
    public const string DiaKey = "SaveDia";
    public const string IsFirstKey = "isFirst";
    public const string GDPRPopUpKey = "GDPRPopUp";
    public const string LongestComboKey = "SaveLongestComboCount";
    /// <summary>
    /// The challenge and sandback best scores are stored under separate keys, so each mode keeps
    /// its own record.
    /// </summary>
    public const string MaxScore_ChallangeKey = "MaxScore_Challange";
    public const string MaxScore_SandbackKey = "MaxScore_Sandback";
    /// <summary>
    /// These server copies use different keys from the local best scores above, so a local record
    /// and the server record can differ.
    /// </summary>
    public const string MaxScore_Challange_ServerKey = "MaxScore_Challange_Server";
    public const string MaxScore_Sandback_ServerKey = "MaxScore_Sandback_Server";
    /// <summary>
    /// This is a composite format string, so string.Format(CaseOnBase, 3) gives "SaveCase_3", one
    /// key per case index.
    /// </summary>
    public const string CaseOnBase = "SaveCase_{0}";
    public const string FrameKey = "SaveFrameIndex";
    public const string GameOverCountKey = "GameOverCount";
    public const string AttackPowerKey = "SaveAttackPower";
    public const string AttackPowerPriceKey = "AttackPowerPrice";
    /// <summary>
    /// Unlike CaseOnBase, this has no {0} placeholder, so string.Format leaves it unchanged.
    /// </summary>
    public const string CoinBuffKey = "CoinBuff_";

    /// <summary>
    /// readonly fixes only the array reference; any caller can still reassign its elements, and
    /// each index picks a different animation name.
    /// </summary>
    public static readonly string[] AnimComboText = new string[]{
    "Combo_text", "Combo_text2", "Combo_text3"
    };
    public static readonly string[] AnimPlayer_Punch = new string[]{
    "Player_SwingSword", "Player_Punch2", "Player_Punch3"
    };
    /// <summary>
    /// The first entry equals AnimTrig_AttackerDying, so index 0 and the single constant trigger
    /// the same state.
    /// </summary>
    public static readonly string[] AnimTrig_AttackerDyingArr = new string[]{
    "Attacker_Dying", "Attacker2_Dying", "Attacker3_Dying"
    };


    //csv target path name.
    public const string DataPath = "TextData/Datas";
    /// <summary>
    /// All data paths share the TextData/ prefix, so moving that folder means editing every entry.
    /// </summary>
    public const string BossDataPath = "TextData/BossData";
    public const string SandbackDataPath = "TextData/SandbackData";
    public const string BossScoreDataPath = "TextData/BossScoreData";
    public const string DamageScoreDataPath = "TextData/DamageScoreData";
    public const string RankDataPath = "TextData/RankData";

    //Scene Load Name Scene switch.
    public const string UpgradeSceneName = "Upgrade";
    public const string StoreSceneName = "Store";
    public const string PlaySceneName = "Play";
    public const string SelectBossSceneName = "SelectBoss";
    public const string PlaySandbackSceneName = "Play_Sandback";
    public const string HomeSceneName = "Home";
    public const string SelectModeSceneName = "SelectMode";
    public const string SettingSceneName = "Setting";
    /// <summary>
    /// The scene loaded is named "Check", not the field's name.
    /// </summary>
    public const string NewVersionSceneName = "Check";

    //PlayerPrefs key name
    public const string TutorialKey = "Tuto";
    public const string ShareSnsKey = "ShareSns";
    public const string IAPUserKey = "IAPUser";
    public const string PlayerNameKey = "PlayerName";
    public const string ClearBossLevelKey = "ClearBossLevel";
    public const string PrevLoadTimeKey = "PrevLoadTime";
    public const string DailyRewardDateKey = "DailyReward";
    public const string ReviewedKey = "IsReview";
    /// <summary>
    /// This key is distinct from IsFirstKey ("isFirst"), so the two flags are stored separately.
    /// </summary>
    public const string IsFirstTime = "IsFirstTime";
    /// <summary>
    /// string.Format(HotTimeRewardKey, 2) gives "DailyReward_2". That key starts with the same text
    /// as DailyRewardDateKey but is never equal to it.
    /// </summary>
    public const string HotTimeRewardKey = "DailyReward_{0}";

    //Sns URL
    public const string FacebookPostURL_en = "https://www.facebook.com/sharer/sharer.php?u=https://videos.example/promo_en";
    public const string FacebookPostURL_kr = "https://www.facebook.com/sharer/sharer.php?u=https://videos.example/promo_kr";
    public const string FacebookPostURL_ja = "https://www.facebook.com/sharer/sharer.php?u=https://videos.example/promo_ja";
    public const string FacebookPostURL_tw = "https://www.facebook.com/sharer/sharer.php?u=https://videos.example/promo_tw";
    public const string MoreGamesURL = "https://play.google.com/store/apps/dev?id=0000000000000000000";
    public const string ReviewURL = "market://details?id=com.example.zzangmaker";
    public const string GDPRURL = "https://privacy.example/privacy_eu.txt";

    public const string WinIndex = "WinIndex";
    public const string LoseIndex = "LoseIndex";

    //Animator param
    public const string AnimTrig_PlayerAvoid = "Player_Avoid";
    public const string AnimTrig_Camera_LeftBeaten = "Camera_LeftBeaten";
    public const string AnimTrig_Camera_RightBeaten = "Camera_RightBeaten";
    public const string AnimTrig_PlayerBeaten = "Player_Beaten";
    /// <summary>
    /// The trigger actually fired is "Player_Win". It must match the Animator parameter's name,
    /// whatever the field is called.
    /// </summary>
    public const string AnimTrig_PlayerLastPunch = "Player_Win";
    public const string AnimTrig_PlayerContinue = "Player_Continue";
    public const string AnimTrig_PlayerDying = "Player_Dying";
    public const string AnimTrig_AttackerDying = "Attacker_Dying";
    public const string AnimTrig_Success = "Success";
    public const string AnimTrig_Fail = "Fail";
    public const string AnimTrig_Reinforce = "Reinforce";

    /// <summary>
    /// The value has no "1" suffix, unlike the field name, while the second entry ends in "2".
    /// </summary>
    public const string Camera_UpBeaten1 = "Camera_UpBeaten";
    public const string Camera_UpBeaten2 = "Camera_UpBeaten2";
}
