using UnityEngine;
using Xunit;

/// <summary>
/// What a skill pick binds to the hero: the pet, whose action data (Action/6001) loops its attack; the hits an
/// animator state's action data fires.
/// </summary>
public class ActionTests
{
    [Fact]
    public void PetSkillBindsAPetToTheOwnersSlot()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);

        player.AddSkillItem((int)EUnitGUID.PetChicken);
        Pet pet = (Pet)Object.FindObjectsOfType<UnitInfo>()[1].Unit;
        Assert.Same(player, pet.ParentOwner);
        Assert.Same(player.Transform.Find("Pet").GetChild(0), pet.Transform.parent);
        Assert.Equal(EUnitCamp.FRIEND, pet.UnitCamp);
        Assert.Equal(30, pet.GetAttrib(EPA.DAMAGE));

        // The pet's attack loops once a second and never hits its owner.
        EngineLoop.Run(60);
        Assert.Equal(1000, player.GetAttrib(EPA.HP_CURRENT));
    }

    [Fact]
    public void AnAttackHeldPastItsEndDoesNotHitAgainWhenItsLayerChangesState()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);

        // the 0.5 s attack shoots at 30% and is held at its end, until a revive plays the layer's Idle
        player.Animator.Play("Attack", (int)EActionLayer.Attack, 0f);
        EngineLoop.Run(30);
        Assert.Single(Object.FindObjectsOfType<HitDefinition>());
        player.Animator.Play("Idle", (int)EActionLayer.Attack, 0f);
        EngineLoop.Run(1);
        Assert.Single(Object.FindObjectsOfType<HitDefinition>());
    }
}
