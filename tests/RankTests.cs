/*
 * Spawns three heroes, sets their scores and kill counts, and checks the order that
 * SceneHelper.SetRankData builds. It ranks by Fraction while the offline turbulence level exists,
 * and by KillerCount once that level is destroyed and an OnlineTimeLimit is present.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// SceneHelper.SetRankData: the live ranking of the fight HUD and the result windows.
/// </summary>
public class RankTests
{
    [Fact]
    public void RankFollowsScoreInTurbulenceAndKillsInTimeLimit()
    {
        FightSetup.Start();
        Player a = FightSetup.Spawn<Player>("Hero/1000", 0f);
        Player b = FightSetup.Spawn<Player>("Hero/1001_AI", 20f);
        Player c = FightSetup.Spawn<Player>("Hero/1002_AI", 40f);
        EngineLoop.Run(1);
        a.Fraction = 10;
        a.KillerCount = 3;
        b.Fraction = 30;
        b.KillerCount = 1;
        c.Fraction = 20;
        c.KillerCount = 2;

        SceneHelper.SetRankData();
        // Fractions of 30, 20 and 10 give b, c, a; later, kills of 3, 2 and 1 give a, c, b.
        Assert.Equal(new[] { b.TNObject.uid, c.TNObject.uid, a.TNObject.uid }, SceneHelper.RankDatas.ConvertAll(x => x.ID));
        // a, the hero without _AI, ranks last here and carries the name Tester.
        Assert.Equal("Tester", SceneHelper.RankDatas[2].Name);

        UnityTools.Destroy(OfflineTurbulenceLevel.Instance);
        // One frame lets the destroy take effect before the online level is added.
        EngineLoop.Run(1);
        new GameObject("OnlineTimeLimit").AddComponent<OnlineTimeLimit>();
        SceneHelper.SetRankData();
        Assert.Equal(new[] { a.TNObject.uid, c.TNObject.uid, b.TNObject.uid }, SceneHelper.RankDatas.ConvertAll(x => x.ID));
    }
}
