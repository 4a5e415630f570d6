/*
 * Reads, writes and combines player attribute sets by field name. AttribNames lists the public
 * fields that the reflection-based CalcPlayerAttrib and AttribClear walk through GetAttribValue
 * and SetAttribValue, while AttribMerger and AttribCopy name the PlayerAttrib fields directly.
 * Merger, Copy and Clear change the source object in place and return that same object;
 * CalcPlayerAttrib builds a new one.
 */
using UnityEngine;
using System;
using System.ComponentModel;
using System.Reflection;

public static class AttribHelper
{
    /// <summary>
    /// Each entry must match a public field name exactly, since lookups use Type.GetField; a name
    /// that no field matches is skipped by the setter and read as the default by the getter.
    /// </summary>
    public static readonly string[] AttribNames=
    {
        "Damage",	            //伤害
        "DamageReduction",	    //减伤比
        "DamageRelief",	        //减伤
        "HPMax",	            //生命上限
        "Critical",	            //暴击率
        "CriticalDamage",	    //暴击伤害加成比
        "RevertExp",	        //经验加成
        "RevertHP",	            //回血比
        "RangeBonus",	        //范围加成
        "FireRate",	            //攻击频率
        "MoveSpeed",	        //移动速度
        "RotationSpeed",	    //转向速度
        "Vampire",	            //吸血比
        "Scale",	            //体型大小
        "InjuryRebound",	    //受伤反弹伤害比*****
        "MagnetScale",	        //领取道具范围
        "AttackSpeed",	        //移动时攻击速度
    };

    /// <summary>
    /// 返回 T 里 name 字段的描述 (通过反射获得)
    /// </summary>
    public static string GetAttribDesc<T>(string name)
    {
        Type t = typeof(T);
        // GetField with only a name finds public fields, not properties.
        FieldInfo fi = t.GetField(name);
        if (fi == null)
            return string.Empty;

        //获取字段的所有DescriptionAttribute属性
        var attribs = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
        DescriptionAttribute da = attribs[0] as DescriptionAttribute;
        return da.Description;
    }

    /// <summary>
    /// 返回 obj 里的 name 属性内容 (通过反射获得)
    /// </summary>
    public static T GetAttribValue<T>(object obj, string name)
    {
        if (obj == null)
            return default(T);

        Type t = obj.GetType();
        FieldInfo fi = t.GetField(name);
        if (fi == null)
            return default(T);
        // The cast unboxes, so T must be the field's exact type; reading an int field as long
        // throws InvalidCastException.
        return (T)fi.GetValue(obj);
    }

    /// <summary>
    /// 设置 obj 里的 name 属性值 (通过反射赋值)
    /// </summary>
    public static void SetAttribValue<T>(object obj, string name, T value)
    {
        if (obj == null)
            return;

        Type t = obj.GetType();
        FieldInfo fi = t.GetField(name);
        if (fi == null)
            return;

        fi.SetValue(obj, value);
    }

    public static PlayerAttrib CalcPlayerAttrib(object obj)
    {
        PlayerAttrib attrib = new PlayerAttrib();
        for (int i = 0; i < AttribNames.Length; ++i)
        {
            string name = AttribNames[i];
            // Copies each listed field from obj as an int; a name obj lacks, or a null obj, writes
            // 0, so every listed field of the result is set.
            AttribHelper.SetAttribValue(attrib, name, AttribHelper.GetAttribValue<int>(obj, name));
        }

        return attrib;
    }

    /// <summary>
    /// Adds every value field into source except NextExp, which keeps source's own value;
    /// AttribCopy is the method that also carries NextExp across.
    /// </summary>
    public static PlayerAttrib AttribMerger(PlayerAttrib source, PlayerAttrib value)
    {
        source.Damage += value.Damage;
        source.DamageReduction += value.DamageReduction;
        source.DamageRelief += value.DamageRelief;
        source.HPMax += value.HPMax;
        source.Critical += value.Critical;
        source.CriticalDamage += value.CriticalDamage;
        source.RevertExp += value.RevertExp;
        source.RevertHP += value.RevertHP;
        source.RangeBonus += value.RangeBonus;
        source.FireRate += value.FireRate;
        source.MoveSpeed += value.MoveSpeed;
        source.RotationSpeed += value.RotationSpeed;
        source.Vampire += value.Vampire;
        source.Scale += value.Scale;
        source.InjuryRebound += value.InjuryRebound;
        source.AttackSpeed += value.AttackSpeed;
        source.MagnetScale += value.MagnetScale;

        return source;
    }

    /// <summary>
    /// Overwrites source field by field with value's fields, NextExp included, and returns source,
    /// so the two objects stay separate.
    /// </summary>
    public static PlayerAttrib AttribCopy(PlayerAttrib source, PlayerAttrib value)
    {
        source.NextExp =  value.NextExp;
        source.Damage =  value.Damage;
        source.DamageReduction =  value.DamageReduction;
        source.DamageRelief =  value.DamageRelief;
        source.HPMax =  value.HPMax;
        source.Critical =  value.Critical;
        source.CriticalDamage =  value.CriticalDamage;
        source.RevertExp =  value.RevertExp;
        source.RevertHP =  value.RevertHP;
        source.RangeBonus =  value.RangeBonus;
        source.FireRate =  value.FireRate;
        source.MoveSpeed =  value.MoveSpeed;
        source.RotationSpeed =  value.RotationSpeed;
        source.Vampire =  value.Vampire;
        source.Scale =  value.Scale;
        source.InjuryRebound =  value.InjuryRebound;
        source.AttackSpeed =  value.AttackSpeed;
        source.MagnetScale =  value.MagnetScale;

        return source;
    }

    public static PlayerAttrib AttribClear(PlayerAttrib source)
    {
        for (int i = 0; i < AttribNames.Length; ++i)
        {
            string name = AttribNames[i];
            // The 0 is passed as an int, so each listed field must be int-typed for SetValue to
            // accept it; NextExp is not in the list and is left as it is.
            AttribHelper.SetAttribValue(source, name, 0);
        }

        return source;
    }
}
