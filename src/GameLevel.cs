/*
 * Common battle level; OnAwake also records the instance as GameLevel.Instance.
 */
using UnityEngine;

// 战斗场景
public class GameLevel : BaseLevel
{
    public static GameLevel Instance { get; private set; }
    public override void OnAwake()
    {
        Instance = this;
        base.OnAwake();
    }
}
