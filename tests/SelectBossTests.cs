/*
 * Checks the SelectBoss wheel after two bosses are cleared. It opens on the next boss, index 2,
 * with its stats, shows win and loss records for a beaten boss, and hides them for a locked one.
 * It draws star fills from those records and starts a Play run from the chosen boss. Stars reads
 * each Star image's fill and counts a white one as 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectBossTests : FightTest
{
    static float[] Stars(string icon)
    {
        return GameObject.Find(icon).GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("Star"))
            .Select(i => i.color == Color.white ? 0 : i.fillAmount).ToArray();
    }

    [Fact]
    public void TheWheelStartsAtTheNextBossShowsItsRecordAndStartsARunFromIt()
    {
        OnSelectMode(2);
        Data.SetWinCountByBossIndex(1, 3);
        Data.SetLoseCountByBossIndex(1, 1);
        Do("o");
        Assert.Equal("SelectBoss", Game.Scene);
        Assert.True(Shows(Text(40)) && Shows(Text(21) + " : 1050") && Shows(Text(19) + " : 15") && Shows(Text(96) + " : 5%"));
        Do("left");
        // Boss 1, with three wins and one loss, shows both counts and a 75 % win rate.
        Assert.True(Shows(Text(39)) && Shows(Text(125) + "3" + Text(132) + "1" + Text(133) + Text(126) + "75 %)"));

        Do("right", "right");
        // Two right turns reach a locked boss, shown as ? with no stats. o on it only gives
        // message 95.
        Assert.True(Shows("?") && !Shows(Text(21)) && !Shows(Text(125)));
        Do("o");
        Assert.True(Shows(Text(95)) && Game.Scene == "SelectBoss");
        Do("x", "left");
        Assert.True(Shows(Text(40)) && !Shows(Text(95)));

        Do("wait 2");
        // After two seconds, boss 2 shows one and a half stars, boss 0 a half, the player one, and
        // boss 3 has no stars at all.
        Assert.Equal(new[] { 1f, 0.5f, 0, 0, 0 }, Stars("Icon (2)"));
        Assert.Equal(new[] { 0.5f, 0, 0, 0, 0 }, Stars("Icon (0)"));
        Assert.Equal(new[] { 1f, 0, 0, 0, 0 }, Stars("PlayerIcon"));
        Assert.Empty(Stars("Icon (3)"));

        Do("o");
        Assert.Equal("Play", Game.Scene);
        Assert.Equal(2, Attacker.instance.index);
        Assert.Equal(2, TempDatas.startBossIndex);
    }
}
