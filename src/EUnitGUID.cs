/// <summary>
/// 宠物: each value is the pet's UnitID and the SkillBase ID of the skill that brings it.
/// </summary>
public enum EUnitGUID
{
    PetChicken = 6001,
    PetPig = 6002,
    PetDog = 6003,
    PetSheep = 6004,
}
