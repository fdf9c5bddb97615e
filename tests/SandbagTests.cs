/*
 * Plays sandbag mode through FightTest's helpers. Each knocked-down sandbag reloads the scene with
 * the next entry of SandbackDataList, and the combo total carries over. The game-over text reports
 * knockdowns and the longest combo, and that score goes only to MaxScore_Sandback and to the
 * server. Once the tenth sandbag is reached, a knockdown reloads the same data again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SandbagTests : FightTest
{
    [Fact]
    public void EachKnockdownReloadsTheNextSandbagAndTheLongestComboIsTheScore()
    {
        OnSelectMode();
        Do("right", "right", "o");
        Assert.Equal("Play_Sandback", Game.Scene);
        UntilCounted();
        FightUntil(() =>
        {
            // Until the knockdown, Attack and Beaten are the only lanes in use.
            if (!Gm.isPlayerwin) Assert.Equal(new[] { "Attack", "Beaten" }, Lanes.OrderBy(l => l));
            return Gm.isPlayerwin;
        });
        Assert.Equal(30f, Gm.AttackTotalDamage); // 30 hits of 1 on Sandbag1
        Assert.Equal(0, Data.GetWinCountByBossIndex(0));
        // The round label reads text 5 plus 2 once the reload is done. The combo total of 30
        // survives the reload and the boss win count stays 0.
        Assert.True(EngineHost.RunUntil(() => Gm.roundText.text == Text(5) + "2", 6));
        Assert.Equal("Play_Sandback", Game.Scene);
        Assert.Same(Data.SandbackDataList[1], Attacker.instance.data);
        Assert.Equal(30f, Gm.AttackTotalDamage);

        FightUntil(() => Gm.AttackTotalDamage == 60);
        Assert.False(Gm.feverPanelObj.activeSelf || Gm.comboGageObj.activeSelf); // no fever at 60 combo
        GameOver();
        // Text 10 is followed by one knockdown and text 84 by the 60 combo. The server gets a
        // single score of 60, and o restarts the mode with the total back at 0.
        Assert.Contains(Text(10) + "1\n", Gm.gameOverScoreDetailText.text);
        Assert.EndsWith(Text(84) + "60</color>", Gm.gameOverScoreDetailText.text);
        Assert.Equal(60, Data.MaxScore_Sandback);
        Assert.Equal(0, Data.MaxScore_Challange);
        Assert.Equal(new[] { 60 }, Server.Scores(GameServer.Server.Sandback));
        Do("o");
        Assert.True(Game.Scene == "Play_Sandback" && Gm.AttackTotalDamage == 0);
    }

    [Fact]
    public void TheTenthSandbagStaysAndItsBackgroundIsTheSixthBosss()
    {
        OnSelectMode();
        // With knockDownCount at 9 in TempDatas, the load starts on the tenth sandbag, data index
        // 9, with background image 3 of the six active.
        TempDatas.hasData = true;
        TempDatas.knockDownCount = 9;
        Do("load Play_Sandback");
        Assert.Same(Data.SandbackDataList[9], Attacker.instance.data);
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 6).Where(i => Gm.backgroundImg[i].activeSelf));
        UntilCounted();
        var first = Gm;
        // Setting its HP to 0 knocks it down. The scene reloads with a new Gm, still on data index
        // 9 and round 10.
        Gm.EnemyCurrentHp = 0;
        Assert.True(EngineHost.RunUntil(() => Gm != first && CountController.Instance.countEnd, 8));
        Assert.Same(Data.SandbackDataList[9], Attacker.instance.data);
        Assert.Equal(Text(5) + "10", Gm.roundText.text);
    }
}
