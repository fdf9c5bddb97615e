/*
 * Checks the app's start from Logo to Home. The loading text steps as each manager comes up, the
 * managers survive scene changes, and the sign-in, analytics, ad and audio services start with the
 * stored settings. Other tests cover the server's version answer for a recommended or required
 * update, a missing server, the first-start nickname popup and its coins, restoring a known player
 * on a fresh install, and the GDPR popup. Restart runs a second GameHost on the same server, with
 * or without the prefs file, as a later launch.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AvoEx;
using GooglePlayGames;
using IgaworksUnityAOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start through Logo, the version check, first start, GDPR popup.
public class StartTests : HostTest
{
    /// <summary>
    /// These objects must still exist after a scene change. Their count also sets how many distinct
    /// loading texts are expected.
    /// </summary>
    static readonly string[] Managers = { "EventManager", "DataManager", "LocalizeManager", "AudioManager", "WarningCanvas",
        "FrameCanvas", "FingerGuideCanvas", "GooglePlayManager", "GoogleAdsManager", "IGAManager", "FbManager", "IAPManager",
        "UnityAdsManager_Rewarded", "ProjectBaseSetting" };

    // A second start of the app on the same prefs and server.
    void Restart(bool keepPrefs = true)
    {
        if (!keepPrefs) File.Delete(PrefsPath);
        new GameHost(PrefsPath, Server.Url).Start();
    }

    [Fact]
    public void StartUpActivatesTheManagersOneAFrameThenRunsTheServices()
    {
        // The volume saved before start must be applied. The analytics call count is noted so that
        // only this start's calls are compared.
        EncryptPrefs.SetFloat("AudioVolume", 0.25f);
        int iga = IgaworksUnityPluginAOS.Calls.Count;
        SceneManager.LoadScene("Logo");
        EngineHost.Frame();
        var loading = GameObject.Find("LoadingText").GetComponent<Text>();
        var seen = new List<string>();
        // The loop steps up to 600 frames while Logo is current and records the loading text after
        // each one.
        for (int i = 0; i < 600 && Game.Scene == "Logo"; i++) { EngineHost.Frame(); seen.Add(loading.text); }
        Assert.Equal("Home", Game.Scene);
        // Blank texts and repeats are dropped, which leaves one text per activation step.
        seen = seen.Where(t => t != "").Distinct().ToList();
        Assert.Equal(Managers.Length, seen.Count); // 7%, 14%, ... the last step shows 100%
        Assert.Equal("100%", seen.Last());

        Do("o", "x"); // to the mode menu and back: the managers stay
        foreach (string m in Managers) Assert.True(GameObject.Find(m), m);
        // The sign-in id is derived from the device's unique identifier.
        Assert.Equal(PlayGamesLocalUser.PlayerIdOf(SystemInfo.deviceUniqueIdentifier), GooglePlayManager.GooglePlayId);
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(1, Facebook.Unity.FB.AppActivations);
        // Pause and resume end and restart the analytics session and resume LiveOps, which are the
        // last three expected calls. The user id is the device id without dashes.
        Do("pause", "resume");
        string id = SystemInfo.deviceUniqueIdentifier.Replace("-", "");
        Assert.Equal(new[] { "IgaworksUnityPluginAOS.InitPlugin()", "Common.setUserId(" + id + ")", "LiveOps.initialize()",
            "LiveOps.requestPopupResource()", "LiveOps.showPopUp(notice)", "Common.endSession()", "Common.startSession()", "LiveOps.resume()" },
            IgaworksUnityPluginAOS.Calls.Skip(iga));
        // A free player gets a showing banner and a camera cut to 0.91 of the screen height.
        Assert.True(GoogleMobileAds.Api.BannerView.Last.IsShowing);
        Assert.Equal(0.91f, Camera.main.rect.height, 3);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.True(AudioManager.Instance.bgmAss[0].isPlaying);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PaidPlayerGetsNoBannerAndTheFullScreen()
    {
        // The IAPUser pref, set before start, removes the banner and keeps the camera at full
        // height.
        EncryptPrefs.SetInt("IAPUser", 1);
        StartedPastNickname();
        Do("o");
        Assert.Equal(1f, Camera.main.rect.height);
        Assert.False(GoogleMobileAds.Api.BannerView.Last.IsShowing);
    }

    [Fact]
    public void RecommendedUpdateGoesHomeAndNotesItOnTheModeMenu()
    {
        // A newest version above the app's is only a recommendation. The start reaches Home, and
        // the menu shows text 115.
        Server.NewestVersion = "99.0";
        StartedPastNickname();
        Assert.False(Shows(Text(115)));
        Do("o");
        Assert.Equal("SelectMode", Game.Scene);
        Assert.True(Shows(Text(115)));
    }

    [Fact]
    public void RequiredUpdateOpensTheStoreFromCheckAfterThreeSeconds()
    {
        // An oldest allowed version above the app's stops the start at Check. It opens the store
        // page only after three seconds.
        Server.OldestVersion = "99.0";
        Game.Start();
        Assert.Equal("Check", Game.Scene);
        Assert.Empty(EngineHost.OpenedUrls);
        Do("wait 3");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Assert.Single(EngineHost.OpenedUrls));
    }

    [Fact]
    public void WithoutAServerTheStartGoesHomeAfterThreeSeconds()
    {
        // With a port that nothing listens on, the version check fails, but the start still
        // reaches Home after 4 to 5 s of game time.
        Env("GAME_SERVER_URL", "http://127.0.0.1:1");
        SceneManager.LoadScene("Logo");
        EngineHost.Frame();
        EngineHost.RunUntil(() => Game.Scene != "Logo", 10f);
        Assert.Equal("Home", Game.Scene);
        Assert.InRange(Time.time, 4f, 5f); // the logo's second, the managers, then the 3 s wait
    }

    [Fact]
    public void FirstStartAsksANicknameSavesItAndWelcomesJapanesePlayers()
    {
        // Under Japanese, confirming the nickname also grants 2000 coins with message 137. The
        // server record saves the name and isFirstTimePlay false.
        Env("GAME_LANGUAGE", "Japanese");
        Game.Start();
        Assert.True(Shows(Text(93)));
        Do("type NicknameInput Kim", "click NicknameOK");
        Assert.False(Shows(Text(93)));
        Assert.Equal("Kim", DataManager.PlayerName);
        Assert.Equal(2000, DataManager.instance.Coin);
        Assert.True(Shows(string.Format(Text(137), 2000)));
        string saved = WWW.UnEscapeURL(Server.UserData[GooglePlayManager.GooglePlayId]);
        Assert.Contains("\"playerName\":\"Kim\"", saved);
        Assert.Contains("\"isFirstTimePlay\":false", saved);
    }

    [Fact]
    public void EmptyNicknameStoresPlayerAndNoCoinsOutsideJapan()
    {
        Game.Start();
        // An empty nickname is stored as Player, and outside Japanese no starting coins are given.
        Do("click NicknameOK");
        Assert.Equal("Player", DataManager.PlayerName);
        Assert.Equal(0, DataManager.instance.Coin);
    }

    [Fact]
    public void APlayerTheServerKnowsIsRestoredAtFirstSignInWithoutThePopup()
    {
        // The fixed GAME_DEVICE_ID lets the second start, with the prefs deleted, be recognised by
        // the server. It restores the name, coins and cleared bosses without showing the nickname
        // panel.
        Env("GAME_DEVICE_ID", "device-1");
        Game.Start();
        DataManager.instance.Coin = 777;
        DataManager.ClearBossLevel = 3;
        Do("type NicknameInput Kim", "click NicknameOK");

        Restart(keepPrefs: false);
        Assert.False(GameObject.Find("NicknamePanel"));
        Assert.Equal("Kim", DataManager.PlayerName);
        Assert.Equal(777, DataManager.instance.Coin);
        Assert.Equal(3, DataManager.ClearBossLevel);

        DataManager.instance.Coin = 900; // later starts keep local progress
        Restart();
        Assert.Equal(900, DataManager.instance.Coin);
    }

    [Fact]
    public void GdprPopupShowsUntilAcceptedForItsLanguagesOnly()
    {
        // German shows the GDPR popup. PolicyAccept appears only while PolicyCheck is ticked, and
        // each click toggles the tick.
        Env("GAME_LANGUAGE", "German");
        StartedPastNickname();
        Assert.True(GameObject.Find("PolicyPanel"));
        Assert.False(GameObject.Find("PolicyAccept"));
        Do("click PolicyCheck", "click PolicyCheck");
        Assert.False(GameObject.Find("PolicyAccept"));
        Do("click PolicyCheck", "click PolicyAccept");
        Assert.False(GameObject.Find("PolicyPanel"));
        // Once accepted, the popup stays hidden on a restart. Under English it does not show even
        // with the GDPRPopUp pref deleted.
        Restart();
        Assert.False(GameObject.Find("PolicyPanel"));

        Env("GAME_LANGUAGE", "English");
        PlayerPrefs.DeleteKey("GDPRPopUp");
        Restart();
        Assert.False(GameObject.Find("PolicyPanel"));
    }
}
