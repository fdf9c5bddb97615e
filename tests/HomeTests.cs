/*
 * Drives the game through the host's commands to check Home: the o, left and right keys that open
 * the mode menu after a short delay, the back-key quit popup, the hot-time coin reward paid once
 * per time window each day, and the share button's one-time payout. Each test starts from
 * StartedPastNickname, so the nickname popup is already gone and the scene is Home. The clock and
 * the language are set with LocalHour and Env before the Home load that should see them.
 */
using System;
using System.Linq;
using AvoEx;
using UnityEngine;
using Xunit;

// Home's keys and quit question, the hot-time reward, sharing.
public class HomeTests : HostTest
{
    [Theory]
    [InlineData("o")]
    [InlineData("left")]
    [InlineData("right")]
    public void OLeftOrRightOnHomeOpenTheModeMenuAfterAFifthOfASecond(string key)
    {
        StartedPastNickname();
        // With Settle at 0.1, the key must not change the scene at once, but 0.15 s of waiting
        // must.
        Game.Settle = 0.1f;
        Do(key);
        Assert.Equal("Home", Game.Scene);
        Do("wait 0.15");
        Assert.Equal("SelectMode", Game.Scene);
    }

    [Fact]
    public void BackOnHomeAsksToQuitXClosesOQuits()
    {
        StartedPastNickname();
        // x opens the quit popup (text 82) and a second x closes it. esc reopens it, and only o
        // confirms, which asks to quit but leaves the scene on Home.
        Do("x");
        Assert.True(Shows(Text(82)) && Shows(Text(103))); // with its button hint
        Do("x");
        Assert.False(Shows(Text(82)));
        Do("esc");
        Assert.True(Shows(Text(82)));
        Assert.False(EngineHost.QuitRequested);
        Do("o");
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal("Home", Game.Scene);
    }

    [Fact]
    public void HotTimeRewardComesOncePerWindowADay()
    {
        // At hour 9 the first Home pays nothing, so coins start at 0. The windows tried later are
        // hours 6, 14 and 20.
        LocalHour(9);
        StartedPastNickname();
        Assert.Equal(0, DataManager.instance.Coin);

        // With all nine levels at 3, the expected reward is five times the level-3 CriticalPower
        // price.
        DataManager.instance.SetLevelList(Enumerable.Repeat(3, 9).ToList());
        int reward = 5 * DataManager.instance.PriceDic["CriticalPower"][3];
        LocalHour(6);
        Do("load Home");
        Assert.Equal(reward, DataManager.instance.Coin);
        Assert.True(Shows(string.Format(Text(114), reward)));
        // The grant also writes today's date into the player's URL-escaped server record.
        Assert.Contains(DateTime.Now.Date.ToString(), WWW.UnEscapeURL(Server.UserData[GooglePlayManager.GooglePlayId]));
        // A second Home load in the same window leaves the coins unchanged.
        Do("load Home");
        Assert.Equal(reward, DataManager.instance.Coin);

        // Each later window pays once more, even over two loads, which gives 2 and then 3 times
        // the reward.
        LocalHour(14);
        Do("load Home", "load Home");
        Assert.Equal(2 * reward, DataManager.instance.Coin);
        LocalHour(20);
        Do("load Home", "load Home");
        Assert.Equal(3 * reward, DataManager.instance.Coin);
    }

    [Fact]
    public void SharingPaysOnceAndTheButtonIsGoneForGood()
    {
        // The Japanese language picks the share address for that language.
        Env("GAME_LANGUAGE", "Japanese");
        StartedPastNickname();
        int coins = DataManager.instance.Coin;
        // The first click shows the share question (text 101). x declines without leaving Home or
        // paying.
        Do("click ShareBtn");
        Assert.True(Shows(Text(101)));
        Do("x");
        Assert.False(Shows(Text(101)));
        Assert.Equal("Home", Game.Scene);

        // o confirms: exactly one address is opened and the button is removed. The 100 coins and
        // message 121 come only after a one-second wait.
        Do("click ShareBtn", "o");
        Assert.Equal("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/ja", Assert.Single(EngineHost.OpenedUrls));
        Assert.False(GameObject.Find("ShareBtn"));
        Assert.Equal(coins, DataManager.instance.Coin);
        Do("wait 1");
        Assert.Equal(coins + 100, DataManager.instance.Coin);
        Assert.True(Shows(string.Format(Text(121), 100)));

        // A fresh host on the same prefs and server still has no share button, so the share stays
        // paid across starts.
        new GameHost(PrefsPath, Server.Url).Start();
        Assert.False(GameObject.Find("ShareBtn"));
    }
}
