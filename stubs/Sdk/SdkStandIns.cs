// Not a vendor SDK: one call for the host and tests to put the SDK stand-ins of stubs/Sdk back to how a
// freshly started app finds them (between two games in one process, next to EngineHost.Reset).
// It keeps StoreCatalogue's prices (the host registers them) and touches no game class.
public static class SdkStandIns
{
    /// <summary>
    /// Forgets sign-in and the active Social platform, FB's init and records, Unity Ads' init and shows,
    /// Mobvista's and IGAWorks' call records and loaded ads, the store's records and its paid switch
    /// (back to unpaid), and the ad records of GoogleMobileAds.
    /// </summary>
    public static void Reset()
    {
        UnityEngine.Social.ResetState();
        GooglePlayGames.PlayGamesPlatform.ResetState();
        Facebook.Unity.FB.ResetState();
        UnityEngine.Advertisements.Advertisement.ResetState();
        AssemblyCSharpMVpass.MVUnity.ResetState();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.ResetState();
        UnityEngine.Purchasing.FakeStore.ResetState();
        GoogleMobileAds.Api.BannerView.ResetState();
        GoogleMobileAds.Api.InterstitialAd.ResetState();
    }
}
