/*
 * Drives a native ad on Android. Start names the GameObject and creates the MVNativeAdsUnity unit,
 * and LoadAd requests ads. callback_android_data takes the returned campaign list, fills the texts
 * and starts two image downloads. The download coroutines store sprites that OnGUI copies into the
 * Image components once they exist. The campaign kept in campaignForCurrentAdView is what
 * RegisterUIView and UnRegisterUIView act on, so they do nothing before a campaign has arrived,
 * and NextScene unregisters it before leaving. Every path reports through Log, which writes to the
 * status Text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

using AssemblyCSharpMVpass;
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]

public class NativeAdsScene : MonoBehaviour {
	
	/// <summary>
	/// Stays null until Start runs; LoadAd, RegisterUIView, UnRegisterUIView and
	/// RemoveAndroidCoverView all check it, so they do nothing before then.
	/// </summary>
	MVNativeAdsUnity nativeAd = null;
    [Header("Text:")]
	public Text title;
	public Text socialContext;
	public Text status;
	public Text InstallButtonText;
	[Header("Images:")]
	public Image panel;
	public Image coverImage;
	public Image iconImage;
	[Header("Buttons:")]
	public Button preLoadAdsButton;
	public Button loadAdsButton;
	public Button registerButton;
	public Button unRegisterButton;
	public Button backFrontButton;
	MVButton coverViewButtonForiOS;
	

	#region *** The Constant Param ***
    
    //Android Native unit ID
	const string KNativeUnitIDForAndroid = "YOUR_ANDROID_NATIVE_UNIT_ID";
    
    //Android placement ID
	const string KPlacementIDForAndroid = "YOUR_ANDROID_PLACEMENT_ID";
    
    //iOS Native unit ID
	const string KNativeUnitIDForiOS = "YOUR_IOS_NATIVE_UNIT_ID";
    
    //iOS placement ID
	const string KPlacementIDForiOS = "YOUR_IOS_PLACEMENT_ID";


	#endregion

	/// <summary>
	/// The first campaign of the latest non-empty list from callback_android_data; its index
	/// identifies the view to register or unregister.
	/// </summary>
	MVCampaign campaignForCurrentAdView;


	/// <summary>
	/// Always uses the Android unit and placement IDs. The template list asks for 3 ads of the
	/// 170x170 template, while PreloadNativeAds asks for 1.
	/// </summary>
	void InitMVNativeAds()
    {
        //国内安卓广告参数
		string nativeUnitID = null;
		string placementID = null;
		nativeUnitID = KNativeUnitIDForAndroid;

		placementID = KPlacementIDForAndroid;
		int lossNotifyUrlSupplementNum = 10;
        bool isAutoCacheImage = false;
        var categories = MVAdCategory.IAB_AD_CATEGORY_GAME;
        var supportedTemplates = new[] { new MVTemplate(){ templateType = MVAdTemplateType.MV_TEMPLATE_170_170_ADCHOICE_IN_TOP_RIGHT_CORNER, adsNum = 3 } };

        //初始化原生广告，如需支持其他素材尺寸，请修改 supportedTemplates 字段。
        nativeAd = new MVNativeAdsUnity();
        nativeAd.InitNativeAdsInUnity(nativeUnitID, placementID, lossNotifyUrlSupplementNum, isAutoCacheImage,categories,supportedTemplates);
        Log("MVNativeAdsUnity Init");
    }


    /// <summary>
    /// Draws a transparent 605x428 MVButton at the panel's origin, the same size RegisterUIView
    /// uses; a tap only logs.
    /// </summary>
    void DrwaMVButtonJustForiOS()
    {
                float x = 0;
        //如果屏幕没有虚拟按键，那么Y轴直接不设置偏移
        float y = 0;
        float width = 605;
        float height = 428;
             

        Vector3  point = new Vector3(x, y, 0);
        Vector2  size =new Vector2(width,height);
        //绘制点击视图
        coverViewButtonForiOS = new MVButton();

        coverViewButtonForiOS.DrawMVButton(panel.transform, point, size, Color.clear);

        //监听点击事件
        coverViewButtonForiOS.Touched = delegate(string campaign)
        {
            Log("coverViewButtonForiOS  Tapped");
        };
    
    }

	/// <summary>
	/// Same guard and call as UnRegisterUIView; NextScene runs it before the scene is replaced.
	/// </summary>
	void RemoveAndroidCoverView()
	{
		if(nativeAd != null && campaignForCurrentAdView != null)
		{
			nativeAd.UnRegisterViewForAndroid(campaignForCurrentAdView.index);
		}
	}

    void Start ()
	{
        // The on... and callback_ methods each take one string and are not called inside this
        // class; the GameObject gets this fixed name before the ad unit is created.
        this.name = "nativeBridge";
		InitMVNativeAds();

	}



    public Sprite IconImage { get; private set; }
    public Sprite CoverImage { get; private set; }
    /// <summary>
    /// Runs on every GUI event, possibly several per frame, and reapplies the sprites. Until a
    /// download finishes, its property is null and the Image keeps its current sprite.
    /// </summary>
    void OnGUI()
    {
		if (nativeAd != null &&  CoverImage != null) {
			coverImage.sprite = CoverImage;
		}
		if (nativeAd != null &&  IconImage != null) {
			iconImage.sprite = IconImage;
		}
    }


	/// <summary>
	/// The icon texture keeps an alpha channel (RGBA32); the cover uses RGB24, which has none.
	/// </summary>
	static TextureFormat imageFormatRGBA32()
	{
		return TextureFormat.RGBA32;
	}

	static TextureFormat imageFormatRGB24()
	{
		return TextureFormat.RGB24;
	}

    /// <summary>
    /// A null URL ends the coroutine with no sprite. The 4x4 texture is only a starting size:
    /// LoadImageIntoTexture replaces its size and contents with the downloaded image, and the
    /// sprite then spans the whole texture with a centred pivot.
    /// </summary>
    public IEnumerator LoadIconImage(string url)
    {
        if (url != null)
        {
			
			Texture2D texture = new Texture2D(4,4, NativeAdsScene.imageFormatRGBA32(),false);
            WWW www = new WWW(url);
			
            yield return www;
            www.LoadImageIntoTexture(texture);
            if (texture)
            {
                IconImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				
            }
        }
    }

    public IEnumerator LoadCoverImage(string url)
    {
        if (url != null)
        {

			// With no alpha channel, any transparency in the cover image is lost.
			Texture2D texture = new Texture2D(4,4, NativeAdsScene.imageFormatRGB24()   ,false);
            WWW www = new WWW(url);

			
            yield return www;
            www.LoadImageIntoTexture(texture);
            if (texture)
            {

				CoverImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            }
        }
    }
    
    /// <summary>
    /// Ignored until Start has created the ad unit; progress is shown through Log.
    /// </summary>
    public void LoadAd(String test)
    {
        if(nativeAd != null)
        {
            nativeAd.LoadNativeAdsInUnity();
            Log("Native ad loading...\n");
            
        }
    }

    /// <summary>
    /// Unregisters the current ad view first, because LoadScene in its default single mode destroys
    /// this object along with the scene.
    /// </summary>
    public void NextScene(string sceneName)
    {
        RemoveAndroidCoverView();
        SceneManager.LoadScene(sceneName);
	}
    
    /// <summary>
    /// The JSON must be an object whose objects field holds the campaign array. Only element 0 is
    /// shown, and an empty array keeps the earlier campaign, texts and sprites. Both images
    /// download in parallel, so the texts update at once and the pictures appear later via OnGUI.
    /// </summary>
    void callback_android_data(String json) {
		MVCampaign[] campaigns = JsonUtility.FromJson<MVCampaignArrayWrapper>(json).objects;
		if (campaigns.Length > 0) {
			MVCampaign campaign = campaigns [0];
			this.campaignForCurrentAdView = campaign;


			StartCoroutine (LoadIconImage (campaign.iconUrl));
			StartCoroutine (LoadCoverImage (campaign.imageUrl));


			title.text = campaign.appName;
			socialContext.text = campaign.appDesc;
			InstallButtonText.text = campaign.adCall;

		}

    }

	void onAdLoadError(String errorMessage)
	{
		Log ("AdLoadError :" + errorMessage);
	}

	/// <summary>
	/// Parses the message as a single MVCampaign and logs its image URL.
	/// </summary>
	void onAdLoadClick(String message)
	{  
		MVCampaign campaign  = new MVCampaign();

		campaign = JsonUtility.FromJson<MVCampaign>(message);
		if (campaign != null)
		{
			Log("AdClick:" +campaign.imageUrl);
		}
	}

	/// <summary>
	/// The message is an MVCampaignTrack, holding the campaign plus a url, and both are logged;
	/// onRedirectionFailed and onRedirectionFinished read the same shape.
	/// </summary>
	void onStartRedirection(String message)
	{  
		MVCampaignTrack campaignTrack  = new MVCampaignTrack();
		campaignTrack = JsonUtility.FromJson<MVCampaignTrack>(message);
		if (campaignTrack != null)
		{
			Log("StartRedirection:" + campaignTrack.campaign.imageUrl);
			Log("StartRedirection:" + campaignTrack.url);
		}
	}

	void onRedirectionFailed(String message)
	{  
		MVCampaignTrack campaignTrack  = new MVCampaignTrack();
		campaignTrack = JsonUtility.FromJson<MVCampaignTrack>(message);
		if (campaignTrack != null)
		{
			Log("RedirectionFailed:" + campaignTrack.campaign.imageUrl);
			Log("RedirectionFailed:" +campaignTrack.url);
		}

	}

	void onRedirectionFinished(String message)
	{  
		MVCampaignTrack campaignTrack  = new MVCampaignTrack();
		campaignTrack = JsonUtility.FromJson<MVCampaignTrack>(message);
		if (campaignTrack != null)
		{
			Log("FinishRedirection:" + campaignTrack.campaign.imageUrl);
			Log("FinishRedirection:" + campaignTrack.url);
		}

	}

	/// <summary>
	/// Download events carry one MVCampaign, and only its appName is logged.
	/// </summary>
	void onDownloadStart(String message)
	{  
		MVCampaign campaign  = new MVCampaign();
	
		campaign = JsonUtility.FromJson<MVCampaign>(message);
		if (campaign != null)
		{
			Log("DownloadStart:" +campaign.appName);
		}
	}



	void onDownloadFinish(String message){
		MVCampaign campaign  = new MVCampaign();
		
		campaign = JsonUtility.FromJson<MVCampaign>(message);
		if (campaign != null)
		{
			Log("DownloadFinish:" +campaign.appName);
		}
	}

	/// <summary>
	/// The progress string is logged as received, without parsing.
	/// </summary>
	void onDownloadProgress(String progress)
	{
		Log ("DownloadProgress :" + progress);
	}

	void onInterceptDefaultLoadingDialog(String message)
	{
		Log("InterceptDefaultLoadingDialog :" + message);

	}

	/// <summary>
	/// Loading-dialog events also carry one MVCampaign.
	/// </summary>
	void onShowLoading(String message)
	{  
		MVCampaign campaign  = new MVCampaign();
		
		campaign = JsonUtility.FromJson<MVCampaign>(message);
		if (campaign != null)
		{
			Log("ShowLoading:" + campaign.appName);
		}
	}

	void onDismissLoading(String message){
		MVCampaign campaign  = new MVCampaign();
		
		campaign = JsonUtility.FromJson<MVCampaign>(message);
		if (campaign != null)
		{
			Log("DismissLoading:" + campaign.appName);
		}
	}


	/*******************  The Action *********************/
    //Attention: To reduce the Ad ratio caused by the user teardown Ad View, we strongly recommend developers preload Native Ads before the event occurs
    public void PreloadNativeAds()
	{

		// Goes through the static MVUnity call, so it works without nativeAd and before Start. It
		// asks for 1 ad with the same template and category that InitMVNativeAds uses, and passes
		// no loss-notify count.
		string nativeUnitID = null;
		string placementID = null;
		nativeUnitID = KNativeUnitIDForAndroid;

		placementID = KPlacementIDForAndroid;
        
        bool isAutoCacheImage = false;


        var categories = MVAdCategory.IAB_AD_CATEGORY_GAME;
     


        var supportedTemplates = new[] { new MVTemplate(){ templateType = MVAdTemplateType.MV_TEMPLATE_170_170_ADCHOICE_IN_TOP_RIGHT_CORNER, adsNum = 1 }
                                        };
        

		//预加载
		MVUnity.PreloadNativeAdsInUnity(nativeUnitID, placementID, isAutoCacheImage, categories, supportedTemplates);
	}

    //Add the Ad View to the specified position in the relative parent view of the received Native Ads
    public void RegisterUIView()
    {

		if(nativeAd != null && campaignForCurrentAdView != null)
		{
			// 40 and 60 place the view and 605 and 428 size it, matching the size of the iOS
			// button. The index ties the view to the campaign from callback_android_data.
			nativeAd.RegisterViewForAndroid(40,60,605,428,campaignForCurrentAdView.index);
		}

    }
    
    public void UnRegisterUIView()
    {
		if(nativeAd != null && campaignForCurrentAdView != null)
		{
			nativeAd.UnRegisterViewForAndroid(campaignForCurrentAdView.index);
		}
    }


	/// <summary>
	/// status must be assigned, since every callback and action writes here; each call overwrites
	/// the previous message.
	/// </summary>
	void Log(String s)
    {
        s = "Log:  " + s;
		status.text = s;
        Debug.Log(s);
	}
}
