using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : HostTest
{
    bool Has(string text) { return Game.Texts.Contains(text); }

    int Level(AttributeType type) { return DataManager.instance.GetAttributeLevel(type); }

    string Saved() { return WWW.UnEscapeURL(Server.UserData.Values.Single()); }

    void ToUpgrade(int coins)
    {
        StartedPastNickname();
        DataManager.instance.Coin = coins;
        Do("o", "right", "o");
    }

    [Fact]
    public void TutorialClosesFirstThenOPaysRollsAndRaisesTheLevel()
    {
        ToUpgrade(1000);
        Assert.True(Shows(Text(105)));
        Do("o", "right"); // the first press only closes the tutorial; then the wheel turns to icon 1
        Assert.False(Shows(Text(105)));
        Assert.Equal(1000, DataManager.instance.Coin);
        Assert.True(Has(Text(23)) && Has("100.00 " + Text(31)) && Has(Text(17) + "100 %") && Has("100"));

        Do("o");
        Assert.Equal(900, DataManager.instance.Coin);
        Assert.Contains("Reinforce", GameObject.Find("ReinforceEffect").GetComponent<Animator>().Triggers);
        Do("wait 1");
        Assert.Equal(1, Level(AttributeType.MaxHp));
        Assert.True(Shows("Success!") && Has("Lv. 1") && Has(Text(17) + "99 %"));
        Assert.True(Has("110.00 " + Text(31)) && Has("210"));
        Assert.Equal(0, Level(AttributeType.AttackPower));
        Do("x", "o"); // no tutorial on the next visit
        Assert.Equal("Upgrade", Game.Scene);
        Assert.False(Shows(Text(105)));
        Assert.Empty(EngineHost.Exceptions);
    }

    // An attempt at level 0 always succeeds, so four attributes at level 0 give four sure steps.
    [Fact]
    public void EveryFourthAttemptBacksUpAndTooFewCoinsWarnWithTheWrongSound()
    {
        ToUpgrade(100 + 100 + 80 + 80);
        Do("x", "o", "wait 2", "right", "o", "wait 2", "right", "o", "wait 2");
        Assert.Contains("\"levelList\":[0,", Saved()); // the backup of the first start
        Do("right", "o", "wait 2");
        Assert.Contains("\"levelList\":[1,1,1,0,", Saved());
        Assert.Equal(1, Level(AttributeType.FiverTime));

        Do("o");
        Assert.True(Shows(Text(37)));
        Assert.True(AudioManager.Instance.wrongAs.isPlaying);
        Assert.Equal(1, Level(AttributeType.FiverTime));
    }

    [Fact]
    public void AutoUpgradeRepeatsUntilAWarningAndCancelStopsIt()
    {
        ToUpgrade(100 + 210 + 50);
        Do("x", "click AutoUpgrade", "wait 10");
        Assert.True(Shows(Text(37)));
        Assert.Equal(50, DataManager.instance.Coin); // two attempts, then too few coins
        Assert.False(Shows("Auto upgrading..."));

        Do("x");
        AvoEx.EncryptPrefs.SetInt("AttackPower", 0);
        DataManager.instance.Coin = 100000;
        Do("click AutoUpgrade", "click AutoCancel", "wait 6");
        Assert.Equal(100000 - 100, DataManager.instance.Coin);
        Assert.False(Shows("Auto upgrading..."));
    }

    // The chance is 100 - level: at level 100 an attempt still costs its price but never succeeds.
    [Fact]
    public void AtTheTopLevelTheChanceIsZeroAndTheAttemptFails()
    {
        StartedPastNickname();
        AvoEx.EncryptPrefs.SetInt("AttackPower", 100);
        DataManager.instance.Coin = 200000;
        Do("o", "right", "o", "x");
        Assert.True(Has(Text(17) + "0 %") && Has("110,100") && Has("Lv. 100"));
        Do("o", "wait 1");
        Assert.True(Shows("Failed..."));
        Assert.Equal(100, Level(AttributeType.AttackPower));
        Assert.Equal(200000 - 110100, DataManager.instance.Coin);

        // A success and a fail a half second apart: each label still hides a second after it shows.
        Do("wait 2");
        UpgradeManager.instance.reinSuccess = true;
        EventManager.Instance.EventPost(EVENT_TYPE.UpgradeResult, UpgradeManager.instance);
        Do("wait 0.5");
        UpgradeManager.instance.reinSuccess = false;
        EventManager.Instance.EventPost(EVENT_TYPE.UpgradeResult, UpgradeManager.instance);
        Do("wait 2");
        Assert.False(Shows("Success!") || Shows("Failed..."));
    }
}
