using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingTests : HostTest
{
    void ToSetting()
    {
        StartedPastNickname();
        Do("o", "left", "o");
    }

    bool OutlineOn(string button) { return GameObject.Find(button).transform.Find("Outline").gameObject.activeSelf; }

    [Fact]
    public void VolumeButtonsSaveTheVolumeAndMarkTheChosenOne()
    {
        ToSetting();
        // Sound on is marked by default. SoundOff saves volume 0 under AudioVolume, applies it to
        // AudioListener, and moves the outline, which still marks SoundOff after leaving and
        // coming back.
        Assert.True(OutlineOn("SoundOn") && !OutlineOn("SoundOff"));
        Do("click SoundOff");
        Assert.Equal(0f, AvoEx.EncryptPrefs.GetFloat("AudioVolume", 1f));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(OutlineOn("SoundOff") && !OutlineOn("SoundOn"));
        Do("x", "o"); // back to SelectMode and in again
        Assert.True(OutlineOn("SoundOff") && !OutlineOn("SoundOn"));
    }

    [Fact]
    public void ALanguageButtonReloadsSettingInThatLanguageAndTheShareAddressFollows()
    {
        ToSetting();
        // Lang_Korean reloads Setting with Korean texts and the Korean font, and the share address
        // then ends in /ko.
        Do("click Lang_Korean");
        Assert.Equal("Setting", Game.Scene);
        Assert.True(Shows("소리") && Shows("언어"));
        Assert.Equal("Korean", GameObject.Find("SoundTitle").GetComponent<Text>().font.name);
        Do("click ShareBtn", "o");
        Assert.EndsWith("/ko", EngineHost.OpenedUrls.Last());
    }

    [Fact]
    public void NameUserIdMoreGamesAndThePlayGamesScreens()
    {
        ToSetting();
        Do("type NameInput Lee");
        Assert.Equal("Lee", DataManager.PlayerName);
        // The user-id line shows text 74 followed by the sign-in id.
        Assert.NotEmpty(GooglePlayManager.GooglePlayId);
        Assert.True(Shows(Text(74) + GooglePlayManager.GooglePlayId));
        // MoreGames opens the developer page. Achievements and Leaderboard call the two Play Games
        // screens, which are the last two recorded calls.
        Do("click MoreGames", "click Achievements", "click Leaderboard");
        Assert.StartsWith("https://play.google.com/store/apps/dev?id=", EngineHost.OpenedUrls.Last());
        Assert.Equal(new[] { "Social: achievements UI", "Social: leaderboard UI" }, PlayGamesPlatform.Calls.TakeLast(2));
    }

    [Fact]
    public void BackupThenRestoreBringsProgressBackOnlyOnceIn8Hours()
    {
        ToSetting();
        DataManager.instance.Coin = 1234;
        // Confirming the backup writes one record to the server and shows text 75.
        Do("click Backup", "click SavePanel Yes");
        Assert.True(Shows(Text(75)));
        Assert.Single(Server.UserData);

        DataManager.instance.Coin = 5;
        AvoEx.EncryptPrefs.SetInt("AttackPower", 7);
        // The restore brings coins back to 1234 and puts the AttackPower level back to 0, so the
        // saved record overwrites local prefs.
        Do("x", "click Restore", "click LoadPanel Yes");
        Assert.True(Shows(Text(79)));
        Assert.Equal(1234, DataManager.instance.Coin);
        Assert.Equal(0, DataManager.instance.GetAttributeLevel(AttributeType.AttackPower));

        DataManager.instance.Coin = 5;
        // A second restore right after is refused with text 78 naming 8 hours, and coins stay at
        // 5.
        Do("x", "click Restore", "click LoadPanel Yes");
        Assert.True(Shows(string.Format(Text(78), 8)));
        Assert.Equal(5, DataManager.instance.Coin);

        // The limit counts from the last restore: 7 h ago still refuses, 9 h ago lets it through.
        foreach (int hours in new[] { 7, 9 })
        {
            AvoEx.EncryptPrefs.SetString("PrevLoadTime", DateTime.Now.AddHours(-hours).ToString());
            Do("x", "click Restore", "click LoadPanel Yes");
        }
        Assert.True(Shows(Text(79)));
        Assert.Equal(1234, DataManager.instance.Coin);

        // A player with no backup on the server: the restore says it failed and changes nothing.
        typeof(GooglePlayManager).GetField("googlePlayId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "g0");
        // Nine hours back keeps the time limit from refusing first, so failure message 80 comes
        // from the missing record. No exception may be logged.
        AvoEx.EncryptPrefs.SetString("PrevLoadTime", DateTime.Now.AddHours(-9).ToString());
        DataManager.instance.Coin = 5;
        Do("x", "click Restore", "click LoadPanel Yes");
        Assert.True(Shows(Text(80)));
        Assert.Equal(5, DataManager.instance.Coin);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ACouponAddsItsCoinsOnceAndUnknownOrUsedCodesAreRefused()
    {
        // The server accepts one coupon, GIFT, worth 500 coins.
        Server.Coupons = new Dictionary<string, int> { { "GIFT", 500 } };
        ToSetting();
        Do("type CouponInput GIFT", "click CouponSubmit");
        Assert.True(Shows(Text(81) + 500));
        Assert.Equal(500, DataManager.instance.Coin);
        // Reusing GIFT gives text 85, and an unknown code gives text 83. Neither changes the 500
        // coins.
        Do("x", "type CouponInput GIFT", "click CouponSubmit");
        Assert.True(Shows(Text(85)));
        Do("x", "type CouponInput NOPE", "click CouponSubmit");
        Assert.True(Shows(Text(83)));
        Assert.Equal(500, DataManager.instance.Coin);
    }
}
