/*
 * Each test starts a fresh fight, spawns one hero and runs one frame before adding buffs, then
 * reads the buff list and DAMAGE as frames pass or the hero dies.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Buffs through Unit.AddBuff and the unit's BuffManager, with the BuffBase row 4002 (DAMAGE +500‰ for 5 s).
/// </summary>
public class BuffTests
{
    [Fact]
    public void SameBuffStacksAndEachEndsWithItsTime()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);

        player.AddBuff(4002);
        Assert.Equal(150, player.GetAttrib(EPA.DAMAGE));
        // At 0.02 s a frame this is 2 s, so the first buff has 3 s left.
        EngineLoop.Run(100);
        player.AddBuff(4002);
        Assert.Equal(2, player.BuffManager.BuffList.Count);
        Assert.Equal(200, player.GetAttrib(EPA.DAMAGE));

        // The first buff is now 5.2 s old, past its 5 s; the second is 3.2 s old.
        EngineLoop.Run(160);
        Assert.Single(player.BuffManager.BuffList);
        Assert.Equal(150, player.GetAttrib(EPA.DAMAGE));
        EngineLoop.Run(100);
        Assert.Empty(player.BuffManager.BuffList);
        Assert.Equal(100, player.GetAttrib(EPA.DAMAGE));
    }

    [Fact]
    public void DeathEndsTheBuffsAndTheUnknownIdAddsNone()
    {
        FightSetup.Start();
        Player ai = FightSetup.Spawn<Player>("Hero/1001_AI", 0f);
        EngineLoop.Run(1);

        ai.AddBuff(4002);
        ai.AddBuff(99999);
        Assert.Single(ai.BuffManager.BuffList);
        ai.AddHP(-5000);
        Assert.True(ai.Dead);
        Assert.Empty(ai.BuffManager.BuffList);
        Assert.Equal(100, ai.GetAttrib(EPA.DAMAGE));
    }
}
