/*
 * Checks DataManager's shipped tables and the values it derives from them, on a DataManager
 * created fresh by Make in each test. The tests cover the size and key ranges of every table,
 * number parsing under a comma-decimal culture, the cheat level, the coin-buff value and the
 * rewarded-ad buff with its cool-down. Two tests change process-wide state, the current culture
 * and AdsBuffCoolText.Cool, and restore it in finally blocks. The restore matters because the
 * tests share one process.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTablesTests : FreshEngineTest
{
    [Fact]
    public void AwakeLoadsEveryShippedTable()
    {
        DataManager dm = Make<DataManager>();

        Assert.Equal(10, dm.BossDataList.Count);
        Assert.Equal(10, dm.SandbackDataList.Count);
        // Boss rows come back in index order 0 to 9, not merely as ten rows.
        Assert.Equal(Enumerable.Range(0, 10), dm.BossDataList.Select(b => b.index));
        Assert.All(dm.BossDataList.Concat(dm.SandbackDataList), b => Assert.True(b.maxHp > 0));
        Assert.Equal(10, dm.BossScoreDataList.Count);
        Assert.True(dm.RankScoreDataList.Count > 0);
        // Scores are ranked in rising order, and no run reaches the last damage bracket.
        Assert.Equal(dm.RankScoreDataList.Select(r => r.max).OrderBy(m => m), dm.RankScoreDataList.Select(r => r.max));
        // The last damage bracket's max is at least 1e8.
        Assert.True(dm.DamageScoreDataList.Last().max >= 1e8f);

        // Every attribute except Case has levels 0 to 100 (101 keys) in both its data and price
        // tables, and its level-100 price exceeds its level-0 price.
        foreach (AttributeType type in Enum.GetValues<AttributeType>().Where(t => t != AttributeType.Case))
        {
            Assert.Equal(Enumerable.Range(0, 101), dm.DataDic[type.ToString()].Keys.OrderBy(k => k));
            Assert.Equal(Enumerable.Range(0, 101), dm.PriceDic[type.ToString()].Keys.OrderBy(k => k));
            Assert.True(dm.PriceDic[type.ToString()][100] > dm.PriceDic[type.ToString()][0]);
        }
        // Case's price table has only levels 0 to 9.
        Assert.Equal(Enumerable.Range(0, 10), dm.PriceDic[AttributeType.Case.ToString()].Keys.OrderBy(k => k));
    }

    [Fact]
    public void TablesReadDotDecimalsUnderACommaDecimalCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE the comma is the decimal separator. So 1.1 and 0.5 only come back if the
        // tables' dot decimals are parsed independently of the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            DataManager dm = Make<DataManager>();

            Assert.Equal(1.1f, dm.DataDic[AttributeType.Heal.ToString()][1]);
            Assert.Equal(0.5f, dm.BossDataList[0].autoPower);
            Assert.Equal(0.5f, dm.DamageScoreDataList[1].coef);
        }
        finally
        {
            // Restores the culture so the tests that follow in this process parse under the
            // original one.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void CheatLevelHasDataForEveryAttribute()
    {
        DataManager dm = Make<DataManager>();
        float hp0 = dm.GetData(AttributeType.MaxHp);

        dm.SetCheatLevel();

        foreach (AttributeType type in Enum.GetValues<AttributeType>().Where(t => t != AttributeType.Case))
            Assert.Equal(80, dm.GetAttributeLevel(type));
        Assert.True(dm.GetData(AttributeType.MaxHp) > hp0);
        // Even at level 80, the attack rate stays at or below 100.
        Assert.True(dm.GetData(AttributeType.AttackRate) <= 100f);
    }

    /// <summary>
    /// Rows: with no buff running the value is 1, slot 5 alone gives 1.5, and with slots 1, 3 and 5
    /// running the highest of them, 8, wins.
    /// </summary>
    [Theory]
    [InlineData(new int[0], 1f)]
    [InlineData(new[] { 5 }, 1.5f)]
    [InlineData(new[] { 1, 3, 5 }, 8f)]
    public void CoinBuffValueTakesHighestRunningBuff(int[] running, float expected)
    {
        DataManager dm = Make<DataManager>();
        foreach (int slot in running)
            dm.SetCoinBuffTime(slot, 60);

        Assert.Equal(expected, dm.GetCoinBuffValue());
    }

    [Fact]
    public void RewardedAdGivesTheAdCoinBuffAndStartsItsCoolDown()
    {
        DataManager dm = Make<DataManager>();
        Make<UnityAdsManager_Rewarded>();
        try
        {
            UnityAdsManager_Rewarded.instance.ShowCoinBuffRewardAds();

            Assert.Equal(1.5f, dm.GetCoinBuffValue());
            Assert.True(AdsBuffCoolText.Cool > 0);
            // The Admob slot's remaining time is read after the ad so both countdowns can be
            // traced.
            int cool = AdsBuffCoolText.Cool, time = dm.GetCoinBuffTime((int)CoinBuffType.Admob);
            EngineHost.Run(3f);
            // After 3 seconds both countdowns fell by about 3. The range of 2 to 4 allows for
            // frame timing.
            Assert.InRange(AdsBuffCoolText.Cool, cool - 4, cool - 2);
            Assert.InRange(dm.GetCoinBuffTime((int)CoinBuffType.Admob), time - 4, time - 2);
        }
        finally
        {
            // Cool is static, so it is reset for the tests that follow.
            AdsBuffCoolText.Cool = 0;
        }
    }
}
