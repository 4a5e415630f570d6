using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动作数据管理: loads each unit's Data.UnitActionInfo from Resources "Action/{actionID}" (protobuf)
/// on first use and keeps it until Clear.
/// </summary>
public class ActionManager : Singleton<ActionManager>
{
    private Dictionary<int, Data.UnitActionInfo> mUnitActionInfos = new Dictionary<int, Data.UnitActionInfo>();

    /// <summary>
    /// Null when there is no data for the ID.
    /// </summary>
    public Data.UnitActionInfo GetUnitActionInfo(int actionID)
    {
        Data.UnitActionInfo unitActionInfo;
        if (mUnitActionInfos.TryGetValue(actionID, out unitActionInfo))
            return unitActionInfo;

        TextAsset asset = Resources.Load<TextAsset>("Action/" + actionID);
        if (asset == null)
        {
            Debug.LogErrorFormat("ActionManager: 找不到动作数据[{0}]", actionID);
            return null;
        }

        unitActionInfo = GlobalScript.Deserialize<Data.UnitActionInfo>(asset.bytes);
        mUnitActionInfos[actionID] = unitActionInfo;
        return unitActionInfo;
    }

    /// <summary>
    /// 清除缓存 (on every scene load)
    /// </summary>
    public void Clear()
    {
        mUnitActionInfos.Clear();
    }
}
