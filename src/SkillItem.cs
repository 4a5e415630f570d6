/*
 * Serialisable skill entry holding a level and the SkillBase row for a skill id and level.
 */
using UnityEngine;
using ProtoBuf;

/// <summary>
/// 技能
/// </summary>
[ProtoContract]
public class SkillItem
{
    /// <summary>
    /// Gives protobuf-net a parameterless constructor to use when deserialising.
    /// </summary>
    public SkillItem()
    {
    }


    public SkillItem(int id, int level)
    {
        Level = level;

        // Only the looked-up row keeps the id; on a miss SkillBase stays null.
        SkillBase = Singleton<SkillBaseManager>.Instance.GetItem(id, level);
        if (SkillBase == null)
        {
            Debug.LogErrorFormat("SkillItem: 找不到表格数据SkillBase ID[{0}] Level[{1}]", id, level);
        }
    }

    /// <summary>
    /// 等级 SkillUpLevel => SkillLevelup Level
    /// </summary>
    [ProtoMember(1)]
    public int Level { get; set; }

    /// <summary>
    /// 配置
    /// </summary>
    [ProtoMember(2)]
    public SkillBase SkillBase { get; set; }
}
