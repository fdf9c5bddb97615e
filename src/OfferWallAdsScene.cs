/*
 * Sets up and drives an offer wall ad unit on Android. Start builds the close-confirmation texts,
 * names the GameObject and creates MVOfferWallUnity. The button methods then load, show or query
 * rewards through that unit. The on... methods and callback_android_reward_data each receive one
 * string and report it through Log to the status Text.
 */
using UnityEngine.UI;
using AssemblyCSharpMVpass;

using UnityEngine;
using UnityEngine.SceneManagement;

public class OfferWallAdsScene : MonoBehaviour
{
    MVOfferWallUnity offerWallAd = null;
	#region *** UI View ***
    
	[Header("Text:")]
	public Text status;



	// Buttons
	[Header("Buttons:")]
	public Button  loadAdsButton;
	public Button  showAdsButton;
	public Button  queryRewardsButton;
	public Button  backFrontButton;

	#endregion

	#region *** The Constant Param ***



	// Android Offerwall unit ID

	const string KOfferWallUnitIDForAndroid = "YOUR_ANDROID_OFFERWALL_UNIT_ID";



	// iOS Offerwall unit ID
	
	const string KOfferWallUnitIDForiOS = "YOUR_IOS_OFFERWALL_UNIT_ID";

    
    // the user name 
    
    const string KUserName = "userName";


	#endregion


    void Start ()
    {

        // Texts for the confirmation shown when the wall is closed early: the left button closes
        // and the right button resumes.
        MVAlertTips alertTips = new MVAlertTips();
		alertTips.leftButtonTitle = "close";
		alertTips.rightButtonTitle = "resume";
		alertTips.alertContent = "will not get rewards if close now";

		string offerWallUnitID = null;
        // A fixed name given before the unit is created; the callbacks here are not called from
        // this class.
        this.name = "offerwallBridge";

		// Android OfferWall Initialize
		offerWallUnitID = KOfferWallUnitIDForAndroid;

		//初始化积分墙，如需支持非积分墙，开发者需自行实现

       
        offerWallAd = new MVOfferWallUnity();
        
        // Passes KUserName as the user name and allows all ad categories.
        offerWallAd.InitOfferWallInUnity(offerWallUnitID,KUserName ,MVAdCategory.IAB_AD_CATEGORY_ALL,alertTips);
        
        Log("MVOfferWallUnity Init");




	}

	//Android offerWall start
	public void LoadAds()
	{
		// LoadAds, ShowAds and QueryRewards all do nothing if Start has not yet created the unit.
		if(offerWallAd != null)
		{
            offerWallAd.LoadOfferWallInUnity();
	
		}


	}
	// Android offerWall present
	public void  ShowAds()
	{

		if(offerWallAd != null)
		{
           
          
          offerWallAd.ShowOfferWallInUnity();

            

		}


    }

	
	// Android jump next scene
	public void NextScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName); 
	}

	public void QueryRewards()
	{
            //对于服务器端对接激励的应用，一般不需要调用查询接口。
		if(offerWallAd != null)
		{
			offerWallAd.QueryOfferWallRewardsInUnity();
		}
		
	}

	


	
   /// <summary>
   /// Each message replaces the previous one in status.
   /// </summary>
   void Log(string s)
    {
        s = "Log:  " + s;
		status.text = s;
        Debug.Log(s);
	}
   

	/*************** Message **************/

	#region 积分墙回调

	#region Android
	void onOfferWallLoadSuccess(string message)
	{
		Log ("OfferWallLoadSuccess :" + message );
	}
	void onOfferWallLoadFail(string errorMessage)
	{
		Log ("OfferWallLoadFail :" + errorMessage);

	}
	void onOfferWallOpen(string message)
	{
		Log ("OfferWallOpen :" + message);

	}
	void onOfferWallShowFail(string errorMessage)
	{
		Log ("OfferWallShowFail :" + errorMessage);
	}
	void onOfferWallClose(string message)
	{
		Log ("OfferWallClose :" + message);

	}
	void onOfferWallCreditsEarned(string message)
	{
		Log ("开发者收到了激励 :" + message);
		
	}
	void onOfferWallAdClick(string message)
	{
				Log ("OfferWallAdClick :" + message);

	}


	#endregion
	#region Android 激励信息回调

	[System.Serializable]
	private class MVRewardClassArrayWrapper
	{
		// You need the array because you can't deserialize a naked array.
		public MVRewardClass[] objects;
	}
	// 原生安卓视频，正常应用建议使用这套回调方案
	void callback_android_reward_data(string json) {
		// A null objects field logs that there is no new reward, while an empty array logs a count
		// of 0.
		MVRewardClass[] rewardDatas = JsonUtility.FromJson<MVRewardClassArrayWrapper>(json).objects;
		if (rewardDatas != null) {
            Log("OfferWallAdCreditsEarned  num of reward :" + rewardDatas.Length);
		}
		else {
            Log("OfferWallAdEarnedImmediately  no new  reward");
		}

	}
	#endregion
 
   
	#endregion
}
