using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : HostTest
{
    DataManager Data { get { return DataManager.instance; } }

    bool Has(string text) { return Game.Texts.Contains(text); }

    // Home -> SelectMode -> Store; the wheel opens on the last case (9). "right" once: the ad buff, twice: X2.
    void ToStore()
    {
        StartedPastNickname();
        Do("o", "right", "right", "right", "o");
    }

    [Fact]
    public void AProductAsksForAPayloadAndAnUnpaidPurchaseGrantsNothing()
    {
        ToStore();
        // Each product shows text 68 with its multiplier and a price in won. X2 and X8 are checked
        // here.
        Do("right", "right");
        Assert.True(Has(Text(68) + " X2") && Has("₩1200"));
        Do("right", "right", "right");
        Assert.True(Has(Text(68) + " X8") && Has("₩5500"));

        // Buying X8 issues one payload on the server. The unpaid answer leaves its buff time at 0
        // and the player unpaid.
        Do("o");
        Assert.Single(Server.IssuedPayloads);
        Assert.Contains(FakeStore.Log, l => l.Contains("coinbuff_x8 answered unpaid"));
        Assert.Equal(0, Data.GetCoinBuffTime(3));
        Assert.False(DataManager.IsIAPUser);
    }

    [Fact]
    public void APaidPurchaseIsVerifiedThenGrantedOnceBackedUpAndLogged()
    {
        ToStore();
        int logged = FB.LoggedPurchases.Count;
        // From here FakeStore answers paid, and X2 is bought twice.
        FakeStore.AnswerPaidForTests(true);
        Do("right", "right", "o", "o");
        Assert.InRange(Data.GetCoinBuffTime(0), 7198, 7200); // X2 bought twice: the times add up
        Assert.True(DataManager.IsIAPUser);
        // A paying player's banner is hidden, and interstitials are never shown.
        Assert.False(BannerView.Last.IsShowing);
        GoogleAdsManager.instance.RequestInterstitialAd();
        GoogleAdsManager.instance.ShowInterstitialAd();
        Assert.Equal(0, InterstitialAd.TimesShown);
        Assert.Equal(logged + 2, FB.LoggedPurchases.Count);
        // Both purchases are logged, and the backed-up server record has isIAPUser true.
        Assert.Contains("\"isIAPUser\":true", WWW.UnEscapeURL(Server.UserData.Values.Single()));

        // The store hands the same receipt again, or one with a payload the server never issued: nothing more.
        var verify = typeof(IAPManager).GetMethod("VerifyGooglePayLoad", BindingFlags.NonPublic | BindingFlags.Instance);
        // The forged receipt keeps everything but the payload, which it swaps for one the server
        // never issued. Neither it nor the replayed receipt changes the buff time or the purchase
        // log.
        string forged = FakeStore.Receipts[0].Replace(Server.IssuedPayloads[0].Payload, "0123456789abcdef");
        foreach (string receipt in new[] { FakeStore.Receipts[0], forged })
            verify.Invoke(IAPManager.instance, new object[] { receipt });
        Assert.InRange(Data.GetCoinBuffTime(0), 7198, 7200);
        Assert.Equal(logged + 2, FB.LoggedPurchases.Count);

        Do("left", "left", "o"); // the last case: bought and equipped
        Assert.Equal(1, Data.GetCaseState(9));
        Assert.Equal(9, Data.FrameIndex);
    }

    [Fact]
    public void MovingOverACaseShowsItsFrameAndOEquipsAnOwnedOne()
    {
        ToStore();
        // The wheel opens on case 9 with its frame, a price and text 71. Case 8, once owned, shows
        // - and text 72 instead.
        var frames = FrameCanvas.instance.frames;
        Assert.True(frames[9].activeSelf && Has("₩1200") && Shows(Text(71)));
        Data.SetCaseState(8);
        Do("left");
        Assert.True(frames[8].activeSelf && !frames[9].activeSelf && Has("-") && Shows(Text(72)));
        // o on an owned case equips it without asking the server for a payload.
        Do("o", "right", "right");
        Assert.Equal(8, Data.FrameIndex);
        Assert.True(frames[8].activeSelf && !frames[9].activeSelf); // the ad buff shows the equipped case
        Assert.Empty(Server.IssuedPayloads);
    }

    [Fact]
    public void TheAdBuffPlaysAnAdThenRunsAndItsCoolDownRefusesAnother()
    {
        ToStore();
        int shown = Advertisement.Shown.Count;
        // One ad plays, then the ad buff runs for 1800 s with a 600 s cooldown. o during the
        // cooldown gives text 73 and plays no ad.
        Do("right", "o");
        Assert.Equal(shown + 1, Advertisement.Shown.Count);
        Assert.InRange(Data.GetCoinBuffTime((int)CoinBuffType.Admob), 1799, 1800);
        Assert.InRange(AdsBuffCoolText.Cool, 599, 600);
        Do("o");
        Assert.True(Shows(Text(73)));
        Assert.Equal(shown + 1, Advertisement.Shown.Count);
        Assert.InRange(Data.GetCoinBuffTime((int)CoinBuffType.Admob), 1798, 1800);
    }

    [Fact]
    public void CaseButtonsBuyWithDiamondsEquipAndLabelOnlyTheEquippedOne()
    {
        ToStore();
        // Without diamonds, case 2 is refused with a message and stays unowned.
        Do("click Cases", "click CaseBtn (2)");
        Assert.True(Shows("You need more dia!"));
        Assert.Equal(0, Data.GetCaseState(2));

        Data.Dia = 150;
        // With 150 diamonds, case 2 costs 100 and updates the Dia label, and it is owned but not
        // yet equipped. A second click equips it, and only its Equipped label is active.
        Do("x", "click CaseBtn (2)");
        Assert.Equal(50, Data.Dia);
        Assert.Equal("50", GameObject.Find("Dia").GetComponent<Text>().text);
        Assert.Equal(1, Data.GetCaseState(2));
        Assert.Equal(0, Data.FrameIndex);
        Do("click CaseBtn (2)");
        Assert.Equal(2, Data.FrameIndex);
        var labelled = EngineHost.AllObjects.Where(g => g.name == "Equipped" && g.activeInHierarchy);
        Assert.Equal(new[] { "CaseBtn (2)" }, labelled.Select(g => g.transform.parent.name));
    }

    // Paid buffs count down from the highest; the ad buff only once none runs; the multiplier follows.
    [Fact]
    public void CoinBuffsCountDownHighestFirstAndTheStoreShowsTheirTime()
    {
        ToStore();
        // Buffs 0, 1, 3 and 5 are set, and with buff 3 running the multiplier is 8.
        Data.SetCoinBuffTime(0, 2);
        Data.SetCoinBuffTime(1, 65);
        Data.SetCoinBuffTime(3, 2);
        Data.SetCoinBuffTime(5, 2);
        Assert.Equal(8f, Data.GetCoinBuffValue());
        // The 65 s of buff 1 show as 1:05 on StoreIcon (2).
        Game.Command("wait 1.1");
        Assert.Equal("1:05", GameObject.Find("StoreIcon (2)").transform.Find("Time").GetComponent<Text>().text);
        // Only buff 3 counts down while the others keep their times. After it ends, buff 1 sets
        // the multiplier to 4.
        Assert.True(EngineHost.RunUntil(() => Data.GetCoinBuffTime(3) == 0, 5));
        Assert.Equal(new[] { 2, 65, 2 }, new[] { 0, 1, 5 }.Select(Data.GetCoinBuffTime));
        Assert.Equal(4f, Data.GetCoinBuffValue());
        // Clearing buff 1 lets buff 0 run down while buff 5 waits. Buff 5 then gives 1.5, and with
        // nothing left the multiplier is 1 and StoreIcon (4) reads 0:00.
        Data.SetCoinBuffTime(1, 0);
        Assert.True(EngineHost.RunUntil(() => Data.GetCoinBuffTime(0) == 0, 5));
        Assert.Equal(2, Data.GetCoinBuffTime(5));
        Assert.Equal(1.5f, Data.GetCoinBuffValue());
        Assert.True(EngineHost.RunUntil(() => Data.GetCoinBuffTime(5) == 0, 5));
        Assert.Equal(1f, Data.GetCoinBuffValue());
        Game.Command("wait 1.1");
        Assert.Equal("0:00", GameObject.Find("StoreIcon (4)").transform.Find("Time").GetComponent<Text>().text);
    }

    [Fact]
    public void ThePlayScreenShowsTheHighestBuffThatMultipliesEveryCoinUntilItRunsOut()
    {
        StartedPastNickname();
        // With buffs 0 and 3 set, the Play screen shows only the higher one, X8, and its time.
        Data.SetCoinBuffTime(0, 100);
        Data.SetCoinBuffTime(3, 65);
        Do("o", "o");
        Assert.Equal("Play", Game.Scene);
        Assert.True(Has("X8") && (Has("1:05") || Has("1:04")) && !Has("X2"));
        var coin = ObjectPoolManager.Instance.coinPool;
        coin.PopObject().GetComponent<CoinObj>().Setting(1); // a coin worth 2
        // Eight times the coin's 2 adds 16.
        Assert.Equal(16, Data.Coin);
        Data.SetCoinBuffTime(3, 0);
        // Once buff 3 is cleared, the label drops X8 within 1.5 s. The next coin is doubled by
        // buff 0 and adds 4, for a total of 20.
        Assert.True(EngineHost.RunUntil(() => !Has("X8"), 1.5f));
        coin.PopObject().GetComponent<CoinObj>().Setting(1);
        Assert.Equal(20, Data.Coin);
    }
}
