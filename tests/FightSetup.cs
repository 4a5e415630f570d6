using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fresh offline practice fight, as the game has one when OfflineTurbulenceLevel starts: the window
/// root, the level and the logged-in player's data; units are made from the hero prefabs through TNet,
/// as BaseLevel makes them.
/// </summary>
public static class FightSetup
{
    public static void Start()
    {
        EngineLoop.Reset();
        Singleton<UnitManager>.Instance.Clear();
        InputHelper.DeltaMove = Vector2.zero;
        InputHelper.DeltaAttack = Vector2.zero;
        InputHelper.Attack = false;

        WindowRoot root = new GameObject("WindowRoot").AddComponent<WindowRoot>();
        root.UI = new GameObject("UI").transform;
        root.HUD = new GameObject("HUD").transform;
        new GameObject("OfflineTurbulenceLevel").AddComponent<OfflineTurbulenceLevel>();

        PlayerData data = new PlayerData();
        data.Name = "Tester";
        Singleton<PlayerDataManager>.Instance.OnPlayerData(data);
    }

    /// <summary>
    /// The unit of a Resources prefab, placed at (0, 0, z).
    /// </summary>
    public static T Spawn<T>(string prefab, float z) where T : Unit
    {
        TNet.TNManager.Instantiate("RCCInstantiatePlayer", prefab, false);
        List<Unit> units = Singleton<UnitManager>.Instance.UnitInfos;
        Unit unit = units[units.Count - 1];
        unit.Transform.position = new Vector3(0f, 0f, z);
        return (T)unit;
    }
}
