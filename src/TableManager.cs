/*
 * Reads a data table once, on the first GetItem, GetAllItem or ForEach call. The rows come from
 * the protobuf bytes of a Resources text asset named after the row type, and each row is indexed
 * under the long key that the subclass's Key returns. GetAllItem returns the rows in file order
 * from an array. The sorted dictionary lets ForEach walk, in ascending key order, the rows whose
 * key has the given high 32 bits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// 数据表: 第一次使用时从 Resources/Table/行类型名 读入 (protobuf List), 按 Key 索引
/// </summary>
public abstract class TableManager<TRow, TManager> : Singleton<TManager>
    where TRow : class
    where TManager : TableManager<TRow, TManager>, new()
{
    private TRow[] mItems;
    private SortedDictionary<long, TRow> mDict;

    public abstract long Key(TRow item);

    private void Load()
    {
        // When the table is missing, mDict is still set, so Load runs only once and every later
        // lookup finds nothing.
        if (mDict != null)
            return;
        List<TRow> rows = null;
        TextAsset asset = Resources.Load<TextAsset>("Table/" + typeof(TRow).Name);
        if (asset != null)
        {
            using (MemoryStream stream = new MemoryStream(asset.bytes))
                rows = Serializer.Deserialize<List<TRow>>(stream);
        }
        else
            Debug.LogErrorFormat("TableManager: 找不到表格[{0}]", typeof(TRow).Name);
        mItems = rows == null ? new TRow[0] : rows.ToArray();
        mDict = new SortedDictionary<long, TRow>();
        // When two rows share a key, the later row in the file wins.
        foreach (TRow row in mItems)
            mDict[Key(row)] = row;
    }

    /// <summary>
    /// 按键取行, 没有时为 null
    /// </summary>
    public TRow GetItem(long key)
    {
        Load();
        TRow row;
        mDict.TryGetValue(key, out row);
        return row;
    }

    /// <summary>
    /// 所有行, 文件中的顺序
    /// </summary>
    public TRow[] GetAllItem()
    {
        Load();
        return mItems;
    }

    /// <summary>
    /// 按键顺序遍历键高32位为 key1 的行, 回调返回 false 时停止
    /// </summary>
    public void ForEach(int key1, Func<TRow, bool> action)
    {
        Load();
        foreach (KeyValuePair<long, TRow> pair in mDict)
        {
            if ((int)(pair.Key >> 32) == key1 && !action(pair.Value))
                break;
        }
    }
}
