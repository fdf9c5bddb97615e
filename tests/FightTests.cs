/*
 * Plays fights through the host by tapping lanes from the FightView text. FightTest's helpers
 * reach SelectMode with chosen saved values, read the lanes and the HP bar, and tap the safe or
 * hurting lane until a condition holds. The tests then follow one run through its countdown,
 * punches, buffs, wins, revive, game over, ads and score screen. State is shared through the
 * GameManager and DataManager singletons, the static DataManager.ClearBossLevel and the saved
 * prefs. So each test sets the values it relies on before entering SelectMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Fights played through the host: taps on the lane the host's FightView shows as safe.</summary>
public abstract class FightTest : HostTest
{
    protected static GameManager Gm { get { return GameManager.instance; } }
    protected static DataManager Data { get { return DataManager.instance; } }

    /// <summary>Past the nickname, with these saved values, on SelectMode.</summary>
    protected void OnSelectMode(int clearBossLevel = 0, int attackLevel = 0, bool cheat = false)
    {
        StartedPastNickname();
        // Set before SelectMode opens, so that screen uses the given cleared level.
        DataManager.ClearBossLevel = clearBossLevel;
        // The cheat runs before the AttackPower entry is overwritten. With cheat on, that entry is
        // set to 80 anyway.
        if (cheat) Data.SetCheatLevel();
        var levels = Data.GetLevelList();
        levels[(int)AttributeType.AttackPower] = cheat ? 80 : attackLevel;
        Data.SetLevelList(levels);
        PlayerPrefs.SetInt("IsReview", 1); // no review offer on SelectMode
        // Enters SelectMode.
        Do("o");
    }

    protected string[] Lanes
    {
        // Takes the first text starting with "Lanes: ", drops those 7 characters and splits on " |
        // ". For example, "Lanes: Beaten | Attack" gives ["Beaten", "Attack"].
        get { return Game.Texts.First(t => t.StartsWith("Lanes: ")).Substring(7).Split(" | "); }
    }

    protected string Bars { get { return Game.Texts.First(t => t.StartsWith("HP ")); } }

    /// <summary>The lane command whose front block is not a Beaten one (or is, when hurt).</summary>
    protected string Lane(bool hurt = false)
    {
        // Traced: with Lanes[0] "Beaten" and hurt false, true != false holds, giving "r". With
        // Lanes[0] "Attack" it gives "l". Passing hurt=true swaps both answers.
        return (Lanes[0] == "Beaten") != hurt ? "r" : "l";
    }

    /// <summary>
    /// Waits up to 10 seconds for the countdown to end and fails if it does not.
    /// </summary>
    protected void UntilCounted() { Assert.True(EngineHost.RunUntil(() => CountController.Instance.countEnd, 10)); }

    /// <summary>Taps the safe lane until the condition holds.</summary>
    protected void FightUntil(Func<bool> done, int maxTaps = 400)
    {
        // Stops as soon as done holds. The assert after the loop fails when maxTaps run out first.
        for (int i = 0; i < maxTaps && !done(); i++) Do(Lane());
        Assert.True(done());
    }

    /// <summary>Taps the hurting lane until the K.O.</summary>
    protected void Lose()
    {
        // At most 30 hurting taps, after which HP must be exactly 0.
        for (int i = 0; i < 30 && Gm.currentHp > 0; i++) Do(Lane(true));
        Assert.Equal(0, Gm.currentHp);
    }

    /// <summary>Loses, lets the continue countdown run out and the score count up.</summary>
    protected void GameOver()
    {
        Lose();
        // Up to 16 seconds, enough for the continue countdown that starts at 10, then 3 more
        // seconds for the score to count up.
        Assert.True(EngineHost.RunUntil(() => Gm.gameoverScorePanelObj.activeSelf, 16));
        EngineHost.Run(3);
    }

    /// <summary>
    /// A boss icon counts as lit when its Image color is exactly white.
    /// </summary>
    protected bool Lit(int boss) { return GameObject.Find("BossIcon (" + boss + ")").GetComponent<Image>().color == Color.white; }
}

public class FightTests : FightTest
{
    [Fact]
    public void ARoundCountsDownThenPunchesHealsAndHurts()
    {
        OnSelectMode();
        Do("o");
        Assert.Equal("Play", Game.Scene);
        Assert.False(Gm.BuffInfoPanelObj.activeSelf); // no boss cleared yet: no buffs
        var shown = new List<string>();
        // Collects every text shown each step until the count ends.
        EngineHost.RunUntil(() => { shown.AddRange(Game.Texts); return CountController.Instance.countEnd; }, 10);
        int[] at = new[] { "3", "2", "1", Text(77), Text(5) + "1" }.Select(t => shown.IndexOf(t)).ToArray();
        // The first appearances of "3", "2", "1", Text(77) and the round-1 label must all exist,
        // in that order. The message lists the indexes found.
        Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), string.Join(",", at));

        FightUntil(() => Lanes.Contains("Attack"));
        // When an Attack block shows, exactly one lane is Beaten.
        Assert.Single(Lanes, "Beaten");
        int combo = Gm.TotalComboCount;
        Do(Lane());
        float damage = Gm.AttackTotalDamage;
        Assert.Contains(damage, new[] { 10f, 15f }); // AttackPower 10, a critical x1.5
        Assert.True(Shows("Damage : 00" + damage) && Shows(damage.ToString()), Game.Screen());
        // The first enemy bar holds 100 HP: 10 damage leaves a fill of 0.9.
        Assert.Equal(1 - damage / 100, Gm.enemyHpImages[0].fillAmount, 3);
        // The combo popup shows the count after the hit, combo + 1, followed by Text(4).
        Assert.True(Shows(combo + 1 + Text(4)));

        FightUntil(() => Lanes.Contains("Avoid"));
        // HP is set below full so the heal can be seen.
        Gm.CurrentHp = 50;
        combo = Gm.TotalComboCount;
        Do(Lane());
        Assert.InRange(Gm.currentHp, 50.4f, 51f); // healed 1, drained at most 0.5
        Assert.True(Shows(combo + 1 + Text(4)));

        float hp = Gm.currentHp;
        Do(Lane(true));
        // A hurt costs 10, plus at most 0.6 of drain.
        Assert.InRange(hp - Gm.currentHp, 10f, 10.6f);
        // A hurt hides both the combo panel and its gauge.
        Assert.False(Gm.comboPanel.activeSelf || Gm.comboGageObj.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AClearedBossOffersTwoBuffsDuringTheFirstCountAndTheRunKeepsThem()
    {
        OnSelectMode(1, attackLevel: 100);
        Do("o", "left", "o");
        Assert.True(EngineHost.RunUntil(() => CountController.Instance.IsCounting, 2));
        // The two buffs offered are different attributes.
        Assert.NotEqual(Gm.buffAtt1, Gm.buffAtt2);
        Assert.True(Gm.BuffInfoPanelObj.activeSelf);
        var ads = UnityEngine.Advertisements.Advertisement.Shown;
        int before = ads.Count;
        Do("o", "o", "x", "x");
        // Each of the two "o" presses shows one ad, then the "x" presses follow.
        Assert.Equal(before + 2, ads.Count);
        var taken = new[] { Gm.buffAtt1, Gm.buffAtt2 };
        Assert.Equal(2, BuffManager.instance.attCount);
        Assert.Equal(2, BuffManager.instance.GetComponentsInChildren<Image>().Length);
        // The taken buffs are kept in offer order, each with one icon Image.
        Assert.Equal(taken, new[] { BuffManager.instance.att1, BuffManager.instance.att2 });

        UntilCounted();
        Assert.False(Gm.BuffInfoPanelObj.activeSelf);
        FightUntil(() => Gm.AttackTotalDamage > 0);
        var bm = BuffManager.instance;
        // A taken buff multiplies its power by 1.3, otherwise 1.
        Assert.Equal(taken.Contains(AttributeType.AttackPower) ? 1.3f : 1f, bm.AttackPower);
        Assert.Equal(taken.Contains(AttributeType.CriticalPower) ? 1.3f : 1f, bm.CriticalPower);
        // At AttackPower level 100 a plain hit is 210. A critical is that times 1.5 times
        // CriticalPower: with both buffs, 273 or 532.35.
        float hit = 210 * bm.AttackPower;
        Assert.Contains(Gm.AttackTotalDamage, new[] { hit, hit * 1.5f * bm.CriticalPower });

        // The next boss's round: no offer, the same buffs.
        FightUntil(() => Gm.isPlayerwin);
        // Waits up to 6 seconds for the round-2 label of the next boss.
        Assert.True(EngineHost.RunUntil(() => Text(5) + "2" == Gm.roundText.text, 6));
        Assert.False(Gm.BuffInfoPanelObj.activeSelf);
        Assert.Equal(taken, new[] { BuffManager.instance.att1, BuffManager.instance.att2 });
        Assert.Equal(2, BuffManager.instance.GetComponentsInChildren<Image>().Length);
    }

    [Fact]
    public void EmptyingTheThirdPhaseWinsAndTheNextBossFollowsWithTheRunsTotals()
    {
        OnSelectMode(attackLevel: 100);
        Do("o");
        UntilCounted();
        var bars = new HashSet<string>();
        int coins = 0;
        // The assignment in the condition records the coin count at each check, ending at the one
        // where the win is seen. Each tap also records the bar's "N left)" part.
        FightUntil(() => { bars.Add(Bars.Split('(')[1]); return Gm.isPlayerwin || (coins = Data.Coin) < 0; });
        // Boss 0 has three phases, and all three bar labels were seen.
        Assert.Equal(new[] { "3 left)", "2 left)", "1 left)" }, bars);
        Assert.Equal(1, Data.GetWinCountByBossIndex(0));
        Assert.Equal(1, DataManager.ClearBossLevel);
        Assert.Contains("Player_Win", Gm.playerAnim.Triggers);
        float damage = Gm.AttackTotalDamage;
        int combo = Gm.TotalComboCount;
        // The next round's label must not show within 3.9 seconds.
        Assert.False(EngineHost.RunUntil(() => Gm.roundText.text == Text(5) + "2", 3.9f));
        Assert.Contains(Data.Coin - coins, new[] { 20, 22 }); // ten coins of the next boss's value 2 (a hit's coin at 10 %)
        // It shows within 2 seconds more, and damage and combo totals carry into boss 1.
        Assert.True(EngineHost.RunUntil(() => Gm.roundText.text == Text(5) + "2", 2));
        Assert.Equal(1, Attacker.instance.index);
        Assert.Equal(damage, Gm.AttackTotalDamage);
        Assert.Equal(combo, Gm.TotalComboCount);
        // Only boss 0's icon is lit.
        Assert.True(Lit(0) && !Lit(1));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BeatingBossEightEndsTheRunOnTheScoreScreen()
    {
        // Eight bosses cleared and cheat levels, so the run starts on boss 8 (index 8).
        OnSelectMode(8, cheat: true);
        Do("o", "o");
        Assert.Equal(8, Attacker.instance.index);
        UntilCounted();
        FightUntil(() => Gm.isPlayerwin);
        // Beating boss 8 opens the score panel while the scene stays Play.
        Assert.True(EngineHost.RunUntil(() => Gm.gameoverScorePanelObj.activeSelf, 6));
        Assert.Equal("Play", Game.Scene);
        Assert.Equal(9, DataManager.ClearBossLevel);
        Assert.Equal(1, Data.GetWinCountByBossIndex(8));
        EngineHost.Run(3);
        Assert.Contains(Text(10) + "1", Gm.gameOverScoreDetailText.text);
        Assert.InRange(Gm.AttackTotalDamage, 5000, 20000);
        // Worked example: 8000 damage and a combo of 40 give 40 + 2200 + 3000 + (int)(3000 × 0.2)
        // = 5840.
        int score = Gm.TotalComboCount + 2200 + 3000 + (int)((Gm.AttackTotalDamage - 5000) * 0.2f);
        Assert.EndsWith(Text(84) + score + "</color>", Gm.gameOverScoreDetailText.text);
    }

    [Fact]
    public void AtZeroHpTheContinueCountdownRunsAndAnAdRevivesOnce()
    {
        OnSelectMode();
        Do("o");
        UntilCounted();
        FightUntil(() => Gm.AttackTotalDamage > 0);
        Lose();
        Assert.Equal(1, Data.GetLoseCountByBossIndex(0));
        Assert.True(EngineHost.RunUntil(() => Shows(Text(139)), 5));
        // The continue countdown starts at 10.
        Assert.Equal("10", Gm.gameOverCountText.text);
        Do("wait 0.5");
        Game.Settle = 0;
        Do("x", "left", "right");
        Assert.Equal("7", Gm.gameOverCountText.text);
        Game.Settle = 0.25f;
        // The ad revive restores 100 HP, shows the revive effect and returns to the lanes with the
        // game-over panel closed.
        Do("o");
        Assert.Equal(100f, Gm.currentHp, 0);
        Assert.True(Gm.playerReviveEffect.activeSelf);
        Assert.True(Shows("Lanes: ") && !Gm.gameoverPanel.activeSelf);
        Do("wait 1.5");
        // After 1.5 seconds the drain has taken 1 to 3 points, and the revive effect is gone.
        Assert.InRange(Gm.currentHp, 97f, 99f);
        Assert.False(Gm.playerReviveEffect.activeSelf);

        Lose();
        Assert.Equal(2, Data.GetLoseCountByBossIndex(0));
        Assert.True(EngineHost.RunUntil(() => Gm.gameoverPanel_2.activeSelf, 5));
        // The second K.O. opens gameoverPanel_2 without the continue offer, so the revive is given
        // once per run.
        Assert.False(Shows(Text(139)));
        Do("o");
        Assert.Equal(0, Gm.currentHp);
        int coins = Data.Coin;
        Assert.True(EngineHost.RunUntil(() => Gm.gameoverScorePanelObj.activeSelf, 11));
        Do("wait 3");
        string detail = Gm.gameOverScoreDetailText.text;
        Assert.StartsWith(Text(10) + "0\n" + Text(11), detail);
        // The longest combo is read between Text(13) and the next newline, and the score between
        // Text(84) and the next '<'.
        int longest = int.Parse(detail.Split(Text(13))[1].Split('\n')[0]);
        int score = int.Parse(detail.Split(Text(84))[1].Split('<')[0]);
        Assert.True(longest > 0 && Gm.AttackTotalDamage > 0);
        // Below the first bracket the score is the longest combo plus the truncated damage.
        Assert.Equal(longest + (int)Gm.AttackTotalDamage, score);
        Assert.Equal(score < 500 ? "F" : "D", Gm.gameOverTotalRankText.text);
        // The game over pays 30 % of the score, truncated: a score of 120 pays 36.
        Assert.Equal(coins + (int)(score * 0.3f), Data.Coin);
        Assert.Equal(score, Data.MaxScore_Challange);
        // The score reaches the server's challenge board as its only entry.
        Assert.Equal(new[] { score }, Server.Scores(GameServer.Server.Challange));

        Do("o");
        // "o" starts a new run in Play with the damage total back at 0.
        Assert.True(Gm.AttackTotalDamage == 0 && Game.Scene == "Play" && !Gm.gameoverScorePanelObj.activeSelf);
    }

    [Fact]
    public void EveryOtherGameOverShowsTheRoundsInterstitialButNeverToAPayer()
    {
        OnSelectMode(1);
        // With the count at 1, this game over makes it 2, which is the one that shows the
        // interstitial.
        Data.GameOverCount = 1;
        Do("o", "o");
        UntilCounted();
        int shown = InterstitialAd.TimesShown;
        GameOver();
        Assert.Equal(shown + 1, InterstitialAd.TimesShown);
        Assert.Equal(2, Data.GameOverCount);

        Do("o"); // a new run from the boss reached
        Assert.Equal(1, Attacker.instance.index);
        UntilCounted();
        // The third game over shows none. After IAPUser is set, the fourth, an even one, shows
        // none either.
        GameOver();
        AvoEx.EncryptPrefs.SetInt("IAPUser", 1);
        Do("o");
        UntilCounted();
        GameOver();
        Assert.Equal(shown + 1, InterstitialAd.TimesShown);
        Assert.Equal(4, Data.GameOverCount);
        // "x" on the score screen returns to SelectMode.
        Do("x");
        Assert.Equal("SelectMode", Game.Scene);
    }

    [Fact]
    public void XOpensTheMenuAfterTheCountAndOnlyClosesItOnceHpIsGone()
    {
        OnSelectMode();
        Do("o");
        var menu = FrameCanvas.instance.goMenuselectPanelObj;
        Assert.True(EngineHost.RunUntil(() => CountController.Instance.IsCounting, 2));
        // During the countdown "x" does not open the menu.
        Do("x");
        Assert.False(menu.activeSelf);
        UntilCounted();
        Do("x");
        Assert.True(menu.activeSelf && Shows(Text(106)));
        Do("x");
        Assert.False(menu.activeSelf);
        // Escape toggles the menu the same way "x" does.
        Do("esc");
        Assert.True(menu.activeSelf);
        Do("esc");
        Assert.False(menu.activeSelf);
        // "x" opens the menu, and "o" then confirms it, going to SelectMode.
        Do("x", "o");
        Assert.Equal("SelectMode", Game.Scene);

        Do("o");
        UntilCounted();
        Do("x");
        Lose();
        // The menu opened just before is closed by the K.O., and at 0 HP "x" no longer opens it.
        Assert.False(menu.activeSelf);
        Do("x");
        Assert.False(menu.activeSelf);
    }

    static int Popups(ObjectPool pool, string text)
    {
        // Counts the pool's HitCanvas popups whose text matches.
        return pool.GetComponentsInChildren<HitCanvas>().Count(h => h.text.text == text);
    }

    [Fact]
    public void PunchesMissByTheAvoidLessAccuracyAndCritWithTheBuffedPowers()
    {
        OnSelectMode(9);
        var levels = Data.GetLevelList();
        levels[(int)AttributeType.AccuracyRate] = 100; // 25 % - 20 %
        Data.SetLevelList(levels);
        Do("o", "o");
        UntilCounted();
        // Both buffs are added directly, so hits are 10 × 1.3 = 13 and criticals are 13 × 1.5 ×
        // 1.3 = 25.35.
        BuffManager.instance.AddBuffIcon(AttributeType.AttackPower);
        BuffManager.instance.AddBuffIcon(AttributeType.CriticalPower);
        Gm.maxComboCount = 100000; // no fever
        int coins = Data.Coin;
        // A fixed seed keeps the miss and critical counts repeatable.
        UnityEngine.Random.InitState(4);
        // Calls FiverAttack 600 times directly, alternating its argument.
        for (int i = 0; i < 600; i++) Gm.FiverAttack(i % 2 == 0);
        var pools = ObjectPoolManager.Instance;
        int misses = pools.missCanvasPool.GetComponentsInChildren<HitCanvas>().Length;
        int crits = Popups(pools.criticalHitCanvasPool, "25.35"), hits = Popups(pools.hitCanvasPool, "13");
        // Every call leaves exactly one popup: a miss, a critical or a hit.
        Assert.Equal(600, misses + crits + hits);
        Assert.InRange(misses, 15, 50);
        Assert.InRange(crits, 35, 85);
        Assert.Equal(hits * 13 + crits * 25.35f, Gm.AttackTotalDamage, 0);
        Assert.Equal(0, (Data.Coin - coins) % 250); // boss 9's coin
        Assert.InRange((Data.Coin - coins) / 250, 35, 85); // CoinRate 10 % of the hits
    }

    [Fact]
    public void FeverTurnsEveryBlockToAttackAndEachHitDropsABuffedCoinUntilTheGaugeDrains()
    {
        OnSelectMode();
        Data.SetCoinBuffTime((int)CoinBuffType.A, 1000); // X2
        Do("o");
        UntilCounted();
        // The combo starts at 49 so the tap loop reaches fever quickly.
        Gm.ComboCount = 49;
        FightUntil(() => Gm.feverPanelObj.activeSelf);
        int coins = Data.Coin;
        float damage = Gm.AttackTotalDamage;
        for (int i = 0; i < 10; i++)
        {
            // During fever both lanes are Attack.
            Assert.Equal(new[] { "Attack", "Attack" }, Lanes);
            Do(i % 2 == 0 ? "l" : "r");
        }
        // Ten hits add at least 10 damage each.
        Assert.True(Gm.AttackTotalDamage >= damage + 100);
        // Each hit drops one coin, worth 2 under the X2 buff.
        Assert.Equal(coins + 10 * 2, Data.Coin);
        // The gauge drains during fever but is not empty yet.
        Assert.InRange(Gm.comboFillImage.fillAmount, 0.5f, 0.95f);
        Assert.True(EngineHost.RunUntil(() => !Gm.feverPanelObj.activeSelf, 10));
        // When fever ends, the combo is reset and the gauge is hidden, and normal blocks come
        // back.
        Assert.Equal(0, Gm.ComboCount);
        Assert.False(Gm.comboGageObj.activeSelf);
        FightUntil(() => Lanes.Contains("Beaten"));
    }

    [Fact]
    public void HpDrainsHalfAPointEveryHalfSecondAndDrainAndHitsGrowTenPercentEveryFiveSeconds()
    {
        OnSelectMode();
        Do("o");
        UntilCounted();
        // Waits up to 1 second for HP to change and returns the amount lost.
        Func<float> tick = () => { float h = Gm.currentHp; Assert.True(EngineHost.RunUntil(() => Gm.currentHp != h, 1)); return h - Gm.currentHp; };
        tick(); // now just after a drain
        float hp = Gm.currentHp;
        // 3.4 seconds holds six half-second drains of 0.5, stopping before the seventh at 3.5.
        EngineHost.Run(3.4f);
        Assert.Equal(hp - 6 * 0.5f, Gm.currentHp, 2);
        // By now the 5-second mark has passed, so a hurt costs 10 × 1.1 = 11 and a drain costs 0.5
        // × 1.1 = 0.55.
        EngineHost.Run(2);
        hp = Gm.currentHp;
        // Settle is set to 0 before the hurt tap so the change is exactly the 11 of the hit.
        Game.Settle = 0;
        Do(Lane(true));
        Assert.Equal(hp - 11, Gm.currentHp, 2);
        Assert.Equal(0.55f, tick(), 2);
    }

    [Fact]
    public void TheScoreAddsDamageBracketsAndTheRankIsTheFirstBracketAboveIt()
    {
        OnSelectMode();
        Do("o");
        UntilCounted();
        // Each tuple holds the damage set, the expected score and the expected rank. For example,
        // 1500 damage scores 1250 with rank D, and 2e6 scores 109000 with rank SSS.
        foreach (var c in new[] { (499f, 499, "F"), (500f, 500, "D"), (1500f, 1250, "D"), (30000f, 7000, "A"), (2e6f, 109000, "SSS") })
        {
            int coins = Data.Coin;
            Gm.gameoverScorePanelObj.SetActive(false);
            Gm.AttackTotalDamage = c.Item1;
            // Setting GameOverCount to -1 brings up the score screen for the damage just set. The
            // rank shows at once and the score after the count-up.
            Gm.GameOverCount = -1;
            Assert.Equal(c.Item3, Gm.gameOverTotalRankText.text);
            EngineHost.Run(10);
            Assert.EndsWith(Text(84) + c.Item2 + "</color>", Gm.gameOverScoreDetailText.text);
            // Each screen pays 30 % of its score, truncated.
            Assert.Equal(coins + (int)(c.Item2 * 0.3f), Data.Coin);
        }
        // The best of the five scores, 109000, is kept as the challenge maximum.
        Assert.Equal(109000, Data.MaxScore_Challange);

        // Past the last bracket the score is the sum of every bracket's score.
        Gm.gameoverScorePanelObj.SetActive(false);
        Gm.AttackTotalDamage = 2e9f;
        Gm.GameOverCount = -1;
        Assert.Equal("SSS", Gm.gameOverTotalRankText.text);
        Assert.Equal(50009000, Data.MaxScore_Challange);
    }
}
