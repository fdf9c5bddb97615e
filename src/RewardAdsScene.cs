/*
 * Runs rewarded video ads on Android through static MVUnity and MVRewardAdsUnity calls. Awake
 * initializes the SDK, Start registers the unit and names the GameObject, and LoadAds and ShowAds
 * request and play a video. The on... methods each take one string and report it via Log to the
 * status Text.
 */
using UnityEngine.UI;
using AssemblyCSharpMVpass;
using UnityEngine;
using UnityEngine.SceneManagement;


public class RewardAdsScene : MonoBehaviour
{
	#region *** UI View ***

	[Header("Text:")]
	public Text status;
	[Header("Buttons:")]
	public Button loadAdsButton;
	public Button showAdsButton;
	public Button backFrontButton;

	#endregion

	#region *** The Constant Param ***

	    // iOS 积分SDK AppID
	const string MVSDKAppIDForiOS = "YOUR_IOS_APP_ID";

	    // iOS 积分 SDK Key
	const string MVSDKApiKeyForiOS = "YOUR_API_KEY";

	    // Android 积分SDK appID
	const string MVSDKAppIDForAndroid = "YOUR_ANDROID_APP_ID";

	    // Android 积分 SDK Key
	const string MVSDKApiKeyForAndroid = "YOUR_API_KEY";

	    // Android 平台积分sdk的Application Id,注意，老版本项目集成升级newsdk开发者增集成使用到Application  id等字段，开发者必须按照文档如期操作。
	const string MVSDKApplicationIdForAndroid = "";

    #region 1 安卓原生广告
    //Native 安卓广告

    // 安卓原生广告位ID

	const string KNativeUnitIDForAndroid = "YOUR_ANDROID_UNIT_ID";


	// 安卓原生广告placement ID

	const string KPlacementIDForAndroid = "YOUR_ANDROID_PLACEMENT_ID";


	// iOS 原生广告位iD
	
	const string KNativeUnitIDForiOS = "YOUR_IOS_UNIT_ID";


	// iOS 原生广告placement ID
	
	const string KPlacementIDForiOS = "YOUR_IOS_PLACEMENT_ID";
    #endregion

    #region 2 激励视频广告

    // 安卓激励视频的广告位ID
	const string KRewardUnitIDForAndroid = "YOUR_ANDROID_UNIT_ID";
   
	// 安卓激励视频广告激励ID
	const string KRewardIDForAndroid = "YOUR_ANDROID_REWARD_ID";

	// iOS 激励视频广告的 广告位ID

	const string KRewardUnitIDForiOS = "YOUR_IOS_UNIT_ID";

	// iOS 激励视频广告的 激励ID
	const string KRewardIDForiOS = "YOUR_IOS_REWARD_ID";
    #endregion

    #endregion

    /// <summary>
    /// Awake runs before Start, so the SDK is initialized before Start registers the reward unit.
    /// </summary>
    void Awake()
    {
        InitMVSDK();
    }


	/// <summary>
	/// Only the Android app ID, key and application ID are passed.
	/// </summary>
	void InitMVSDK()
	{

			// 安卓初始化
		MVUnity.InitMVSDKInUnity(MVSDKAppIDForAndroid, MVSDKApiKeyForAndroid, MVSDKApplicationIdForAndroid);


	}


	void Start ()
    {
        this.name = "rewardwallBridge";

		// Start, LoadAds and ShowAds each pass the same unit ID literal, so changing it means
		// changing all three.
		string unitID = "YOUR_ANDROID_UNIT_ID";
		MVRewardAdsUnity.sharedInstanceForAndroid(unitID);


	}


	public void LoadAds()
	{
		string unitID = null;
		unitID = "YOUR_ANDROID_UNIT_ID";

		MVRewardAdsUnity.LoadVideoInUnity(unitID);
	}

	public void ShowAds()
	{

		string unitID = null;
		string rewardID = null;
		// ShowAds passes the unit, the reward ID and a fixed user ID string; nothing here checks
		// that a video has loaded.
		string userID = "Your UserId";

		unitID = "YOUR_ANDROID_UNIT_ID";
		rewardID = "YOUR_ANDROID_REWARD_ID";

		MVRewardAdsUnity.ShowVideoInUnity(unitID, rewardID,userID);

	}

	public void NextScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}


	void Log(string s)
	{
		s = "Log:  " + s;
		status.text = s;
		Debug.Log(s);
	}
	#region Android 激励回调

	void onVideoLoadSuccess(string message)
	{
		Log ("RewardWallLoadSuccess:" + message);
	}


	void onShowFail(string errorMessage)
	{
		Log ("RewardWallShowFail:" + errorMessage);
	}

	
	void onVideoLoadFail(string message)
	{
		Log ("RewardWallVideoLoadFail:" + message);
	}

	
	void onAdShow(string message)
	{
		Log ("RewardWallAdShow:" + message);
	}
	void onAdClose(string message)
	{
						

		// The close message is an MVRewardAdInfo, and its rewardName is logged.
		MVRewardAdInfo adInfo  = new MVRewardAdInfo();
		adInfo = JsonUtility.FromJson<MVRewardAdInfo>(message);
		if (adInfo != null) {
			Log ("RewardWallOnVideoAdClosed:" + adInfo.rewardName);
		}
	}

	/// <summary>
	/// Here the message is the clicked unit's ID.
	/// </summary>
	void onVideoAdClicked(string unitId)
	{
		Log("RewardWallAdDidClick,unitId:" + unitId);
	} 

	#endregion
}
