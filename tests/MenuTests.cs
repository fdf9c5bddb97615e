using System.Linq;
using UnityEngine;
using Xunit;

// The mode menu, the review prompt, the back key, the case frame.
public class MenuTests : HostTest
{
    void OnMenu() { StartedPastNickname(); Do("o", "wait 0.5"); }

    [Fact]
    public void TheWheelTurnsAndOOpensTheEntryInFront()
    {
        OnMenu();
        // The wheel opens on Play, and each right turn brings the next entry. Reloading SelectMode
        // keeps the wheel where it was, so the next right goes one further.
        foreach (string scene in new[] { "Play", "Upgrade", "Play_Sandback", "Store" })
        {
            Do("o");
            Assert.Equal(scene, Game.Scene);
            Do("load SelectMode", "right");
        }
        // The fifth entry, the hell gate, is locked before all bosses are cleared, so o only shows
        // message 110.
        Do("o");
        Assert.True(Shows(Text(110)));
        Assert.True(GameObject.Find("HellGateLock"));
        // Two more right turns come back to Play, so the wheel has six entries. The sixth is
        // Setting, one left turn from Play.
        Do("x", "right", "right", "o");
        Assert.Equal("Play", Game.Scene); // all the way round
        Do("load SelectMode", "left", "o");
        Assert.Equal("Setting", Game.Scene);
    }

    [Fact]
    public void AfterAllBossesChallengeOpensSelectBossAndTheHellGateIsUnlocked()
    {
        OnMenu();
        // Nine cleared bosses unlock the hell gate once SelectMode is reloaded. The reload also
        // raises the review prompt, which x dismisses.
        DataManager.ClearBossLevel = 9;
        Do("load SelectMode", "x"); // x closes the review prompt
        Assert.False(GameObject.Find("HellGateLock"));
        // Two left turns reach the hell gate, which now shows message 111 instead of the lock. Two
        // right turns return to the challenge entry, which with every boss cleared opens
        // SelectBoss instead of Play.
        Do("left", "left", "o");
        Assert.True(Shows(Text(111)));
        Do("x", "right", "right", "o");
        Assert.Equal("SelectBoss", Game.Scene);
    }

    [Fact]
    public void RanksAndTopRankersComeFromTheServer()
    {
        // The server is seeded before start with one challenge score of 900, two sandbag scores,
        // and a ranker for each mode.
        Server.AddScore(GameServer.Server.Challange, 900);
        Server.SetRanker(GameServer.Server.Challange, "Lee", 900);
        Server.AddScore(GameServer.Server.Sandback, 300);
        Server.AddScore(GameServer.Server.Sandback, 200);
        Server.SetRanker(GameServer.Server.Sandback, "Park", 300);
        StartedPastNickname();
        DataManager.instance.Coin = 1234567;
        DataManager.instance.Dia = 12345;
        Do("o", "wait 0.5");
        // Text 56 heads the challenge top-ranker line and text 57 the sandbag one.
        Assert.True(Shows(Text(56) + " " + string.Format(Text(94), "Lee", 900)));
        Assert.True(Shows(Text(57) + " " + string.Format(Text(94), "Park", 300)));
        // The player's own score is 0 in both modes. One higher challenge score makes it rank 2,
        // and two higher sandbag scores make it rank 3.
        Assert.True(Shows(string.Format(Text(88), 2, 0)) && Shows(string.Format(Text(88), 3, 0)));
        // Coins show with group separators on the menu, and diamonds show the same way in the
        // store.
        Assert.True(Shows(1234567.ToString("N0")));
        Do("load Store");
        Assert.True(Shows(12345.ToString("N0")));
    }

    [Fact]
    public void APlayerRankedFirstBecomesTheRankerAndTheTopLinesRefresh()
    {
        OnMenu();
        // On an empty server the player's 0 scores make Kim the ranker of both modes, with rank 1
        // and both top lines showing Kim with 0.
        Assert.Equal("Kim", Server.GetRanker(GameServer.Server.Challange).PlayerId);
        Assert.Equal("Kim", Server.GetRanker(GameServer.Server.Sandback).PlayerId);
        Assert.True(Shows(string.Format(Text(88), 1, 0)), Game.Screen());
        Assert.True(Shows(Text(56) + " " + string.Format(Text(94), "Kim", 0)));
        Assert.True(Shows(Text(57) + " " + string.Format(Text(94), "Kim", 0)));
    }

    [Fact]
    public void ReviewPromptAfterTheFirstBossAtMostTwiceAndNeverAfterAccepting()
    {
        OnMenu();
        Assert.False(Shows(Text(102)));
        // After one cleared boss, each SelectMode load shows the review prompt, but only twice.
        // Deleting the ReviewCount pref lets it show again.
        DataManager.ClearBossLevel = 1;
        Do("load SelectMode");
        Assert.True(Shows(Text(102)));
        Do("x");
        Assert.False(Shows(Text(102)));
        Assert.Equal("SelectMode", Game.Scene);
        Do("load SelectMode");
        Assert.True(Shows(Text(102)));
        Do("x", "load SelectMode");
        Assert.False(Shows(Text(102)));

        PlayerPrefs.DeleteKey("ReviewCount");
        // Accepting with o opens the market page and stays on SelectMode. After that the prompt is
        // gone even with ReviewCount deleted.
        Do("load SelectMode", "o");
        Assert.Equal("SelectMode", Game.Scene);
        Assert.StartsWith("market://details?id=", Assert.Single(EngineHost.OpenedUrls));
        PlayerPrefs.DeleteKey("ReviewCount");
        Do("load SelectMode");
        Assert.False(Shows(Text(102)));
    }

    [Fact]
    public void BackKeyGoesBackExceptDuringTheCountdownOrAnUpgrade()
    {
        OnMenu();
        // esc returns to SelectMode from each of these scenes. Upgrade needs a second esc because
        // its first-visit tutorial takes the first one.
        foreach (string scene in new[] { "Setting", "Store", "SelectBoss", "Upgrade" })
        {
            Do("load " + scene, "esc");
            if (scene == "Upgrade") Do("esc"); // the first visit's tutorial closes first
            Assert.Equal("SelectMode", Game.Scene);
        }
        DataManager.instance.Coin = 100000;
        // With coins to spend, o starts an upgrade, and esc is ignored while it runs. After two
        // seconds esc works again.
        Do("load Upgrade", "o", "esc");
        Assert.Equal("Upgrade", Game.Scene);
        Do("wait 2", "esc");
        Assert.Equal("SelectMode", Game.Scene);

        // In Play, esc does nothing until the countdown's countEnd is set, and then it shows
        // message 106. esc on SelectMode goes to Home.
        Do("load Play", "esc");
        Assert.False(Shows(Text(106)));
        EngineHost.RunUntil(() => CountController.Instance.countEnd, 20f);
        Do("esc");
        Assert.True(Shows(Text(106)));
        Do("load SelectMode", "esc");
        Assert.Equal("Home", Game.Scene);
    }

    [Fact]
    public void TheEquippedCaseFrameShowsOnEveryScreen()
    {
        OnMenu();
        DataManager.instance.FrameIndex = 3;
        // Frame index 3 is set once, and it must be the only one of the ten Frame objects found on
        // every scene but Store.
        foreach (string scene in new[] { "Home", "Store", "SelectMode", "Upgrade", "Setting", "SelectBoss", "Play", "Play_Sandback", "Check" })
        {
            Do("load " + scene);
            if (scene != "Store") // the store shows the case in front
                Assert.Equal(new[] { "Frame (3)" }, Enumerable.Range(0, 10).Select(i => "Frame (" + i + ")").Where(n => GameObject.Find(n)));
        }
    }
}
