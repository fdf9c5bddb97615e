/*
 * Drives the ad SDK's native, offer-wall and reward-video screens through the host's text commands
 * and checks what each screen writes to its Status text and which SDK calls it records. Each test
 * loads a scene with Do, then clicks buttons or sends a message to that screen's bridge object,
 * and reads Status, the Image sprites or MVUnity.Calls. The tests that compare a whole call list
 * call Game.Start first. The others read only the last call or just Status.
 */
using System.Linq;
using AssemblyCSharpMVpass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ad SDK's three screens (Mobvista), opened with the host's `load SCENE`; the SDK stand-in answers
// each screen's bridge object on the next frame, as the native side does.
public class AdScreensTests : HostTest
{
    const string Track = "{\"campaign\":{\"imageUrl\":\"http://a/c.png\"},\"url\":\"http://a/r\"}";
    /// <summary>
    /// Download and loading messages send this payload, and their status shows its appName, as in
    /// DownloadStart:Game.
    /// </summary>
    const string App = "{\"appName\":\"Game\"}";

    /// <summary>
    /// Removes every "Log:  " (two spaces) from the Status text so expectations hold the bare
    /// message. If the loaded scene has no object named Status, GameObject.Find returns null and
    /// this getter throws.
    /// </summary>
    static string Status { get { return GameObject.Find("Status").GetComponent<Text>().text.Replace("Log:  ", ""); } }

    /// <summary>
    /// Reads the sprite on the named object's Image. The tests use it to check that a fetched ad
    /// image was put on the view.
    /// </summary>
    static Sprite Sprite(string name) { return GameObject.Find(name).GetComponent<Image>().sprite; }

    [Fact]
    public void NativeAdScreenShowsTheFirstCampaignAndActsOnIt()
    {
        Game.Start();
        Do("load NativeAdsScene");
        Assert.Equal("MVNativeAdsUnity Init", Status);
        Do("click LoadAds");
        // Only the first campaign is drawn: "Ad 1" with its unit line and Install button, and
        // never "Ad 2".
        Assert.True(Shows("Ad 1") && Shows("Native ad 1 of unit YOUR_ANDROID_NATIVE_UNIT_ID") && Shows("Install"));
        Assert.False(Shows("Ad 2"));
        // The server stand-in's /ads/ images are 1 x 1: fetched through WWW, put on by OnGUI.
        Assert.Equal(1, Sprite("Icon").texture.width);
        Assert.Equal(1, Sprite("Cover").texture.width);
        Do("click Register", "click UnRegister", "click PreloadAds", "click Back");
        Assert.Equal("Home", Game.Scene);
        // Skip(1) drops the one call recorded before LoadAds. UnRegisterViewForAndroid(0) appears
        // twice: once from the UnRegister click and once more after PreloadAds, which is where
        // Back falls in the click order.
        Assert.Equal(new[] { "MVNativeAdsUnity.LoadNativeAdsInUnity()", "MVNativeAdsUnity.RegisterViewForAndroid(40, 60, 605, 428, 0)",
            "MVNativeAdsUnity.UnRegisterViewForAndroid(0)",
            "MVUnity.PreloadNativeAdsInUnity(YOUR_ANDROID_NATIVE_UNIT_ID, YOUR_ANDROID_PLACEMENT_ID, False, IAB_AD_CATEGORY_GAME, [MV_TEMPLATE_170_170_ADCHOICE_IN_TOP_RIGHT_CORNERx1])",
            "MVNativeAdsUnity.UnRegisterViewForAndroid(0)" }, MVUnity.Calls.Skip(1));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NativeAdScreenKeepsItsAdOnALoadErrorOrAnEmptyList()
    {
        // There is no Game.Start here, so only the last recorded call is compared below.
        Do("load NativeAdsScene", "click LoadAds");
        Env("GAME_SERVER_URL", null); // no network: the SDK answers with a load error
        Do("click LoadAds");
        // The error text the SDK sends follows "AdLoadError :" unchanged.
        Assert.Equal("AdLoadError :no network: GAME_SERVER_URL is not set", Status);
        // An empty objects list neither replaces the shown ad nor changes the status, and Register
        // still passes the same view rectangle and index as in the first test.
        Do("send nativeBridge callback_android_data {\"objects\":[]}", "click Register");
        Assert.Equal("AdLoadError :no network: GAME_SERVER_URL is not set", Status);
        Assert.True(Shows("Ad 1") && Shows("Install"));
        Assert.Equal("MVNativeAdsUnity.RegisterViewForAndroid(40, 60, 605, 428, 0)", MVUnity.Calls.Last());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OfferWallScreenReachesTheSdkAndShowsItsAnswers()
    {
        Game.Start();
        Do("load OfferWallAdsScene");
        Assert.Equal("MVOfferWallUnity Init", Status);
        Do("click LoadAds");
        // Each answer names the offer-wall unit it came for.
        Assert.Equal("OfferWallLoadSuccess :YOUR_ANDROID_OFFERWALL_UNIT_ID", Status);
        Do("click ShowAds");
        Assert.Equal("OfferWallClose :YOUR_ANDROID_OFFERWALL_UNIT_ID", Status);
        Do("click QueryRewards");
        // With nothing earned, the query reports a reward count of 0.
        Assert.Equal("OfferWallAdCreditsEarned  num of reward :0", Status);
        Assert.Equal(new[] { "InitOfferWallInUnity", "LoadOfferWallInUnity", "ShowOfferWallInUnity", "QueryOfferWallRewardsInUnity" },
            MVUnity.Calls.Select(c => c.Split('.', '(')[1]));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RewardVideoScreenUsesOneUnitAndShowsTheReward()
    {
        Game.Start();
        Do("load RewardAdsScene");
        // Loading the scene alone makes two calls: the SDK init, whose third argument is empty,
        // and the shared instance for the one unit.
        Assert.Equal(new[] { "MVUnity.InitMVSDKInUnity(YOUR_ANDROID_APP_ID, YOUR_API_KEY, )",
            "MVRewardAdsUnity.sharedInstanceForAndroid(YOUR_ANDROID_UNIT_ID)" }, MVUnity.Calls);
        Do("click LoadAds");
        Assert.Equal("RewardWallLoadSuccess:YOUR_ANDROID_UNIT_ID", Status);
        Do("click ShowAds");
        // After the show, the close answer carries the reward id, not the unit id.
        Assert.Equal("RewardWallOnVideoAdClosed:YOUR_ANDROID_REWARD_ID", Status);
        Assert.Equal("MVRewardAdsUnity.ShowVideoInUnity(YOUR_ANDROID_UNIT_ID, YOUR_ANDROID_REWARD_ID, Your UserId)", MVUnity.Calls.Last());
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Each row gives a scene, the message sent to its bridge and the expected status. The
    /// message's first word names the callback and the rest is its argument.
    /// callback_android_reward_data reports the count of its objects (2 here), and {} without
    /// objects gives the no-new-reward status.
    /// </summary>
    [Theory]
    [InlineData("NativeAdsScene", "onAdLoadError timeout", "AdLoadError :timeout")]
    [InlineData("NativeAdsScene", "onAdLoadClick {\"imageUrl\":\"http://a/c.png\"}", "AdClick:http://a/c.png")]
    [InlineData("NativeAdsScene", "onStartRedirection " + Track, "StartRedirection:http://a/r")]
    [InlineData("NativeAdsScene", "onRedirectionFailed " + Track, "RedirectionFailed:http://a/r")]
    [InlineData("NativeAdsScene", "onRedirectionFinished " + Track, "FinishRedirection:http://a/r")]
    [InlineData("NativeAdsScene", "onDownloadStart " + App, "DownloadStart:Game")]
    [InlineData("NativeAdsScene", "onDownloadProgress 40", "DownloadProgress :40")]
    [InlineData("NativeAdsScene", "onDownloadFinish " + App, "DownloadFinish:Game")]
    [InlineData("NativeAdsScene", "onInterceptDefaultLoadingDialog 1", "InterceptDefaultLoadingDialog :1")]
    [InlineData("NativeAdsScene", "onShowLoading " + App, "ShowLoading:Game")]
    [InlineData("NativeAdsScene", "onDismissLoading " + App, "DismissLoading:Game")]
    [InlineData("OfferWallAdsScene", "onOfferWallLoadFail no fill", "OfferWallLoadFail :no fill")]
    [InlineData("OfferWallAdsScene", "onOfferWallOpen u", "OfferWallOpen :u")]
    [InlineData("OfferWallAdsScene", "onOfferWallShowFail not ready", "OfferWallShowFail :not ready")]
    [InlineData("OfferWallAdsScene", "onOfferWallCreditsEarned 5", "开发者收到了激励 :5")]
    [InlineData("OfferWallAdsScene", "onOfferWallAdClick u", "OfferWallAdClick :u")]
    [InlineData("OfferWallAdsScene", "callback_android_reward_data {\"objects\":[{\"rewardName\":\"a\"},{\"rewardName\":\"b\"}]}", "OfferWallAdCreditsEarned  num of reward :2")]
    [InlineData("OfferWallAdsScene", "callback_android_reward_data {}", "OfferWallAdEarnedImmediately  no new  reward")]
    [InlineData("RewardAdsScene", "onVideoLoadFail no fill", "RewardWallVideoLoadFail:no fill")]
    [InlineData("RewardAdsScene", "onShowFail not ready", "RewardWallShowFail:not ready")]
    [InlineData("RewardAdsScene", "onAdShow u", "RewardWallAdShow:u")]
    [InlineData("RewardAdsScene", "onVideoAdClicked u", "RewardWallAdDidClick,unitId:u")]
    public void EachNativeMessageShowsInTheStatus(string scene, string message, string status)
    {
        Do("load " + scene);
        // Any scene other than the two named ones maps to rewardwallBridge.
        string bridge = scene == "NativeAdsScene" ? "nativeBridge" : scene == "OfferWallAdsScene" ? "offerwallBridge" : "rewardwallBridge";
        Do("send " + bridge + " " + message);
        Assert.Equal(status, Status);
    }
}
