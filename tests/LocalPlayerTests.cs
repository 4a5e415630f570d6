using UnityEngine;
using Xunit;

/// <summary>
/// The local hero (prefab Hero/1000) in an offline fight: the spring board's jump.
/// </summary>
public class LocalPlayerTests
{
    [Fact]
    public void SpringBoardJumpsAndLandsOnTheGround()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);
        Assert.True(player.IsGrounded);

        // MixBase.ThroughWall (0, 500, 600): 5 units/s up, 6 forward.
        player.AddSkillItem((int)ESkillType.SpringBoard);
        EngineLoop.Run(10);
        Assert.False(player.IsGrounded);
        Assert.True(player.Transform.position.y > 0f);
        EngineLoop.Run(60);
        Assert.True(player.IsGrounded);
        Assert.Equal(0f, player.Transform.position.y);
        Assert.True(player.Transform.position.z > 5f);
    }
}
