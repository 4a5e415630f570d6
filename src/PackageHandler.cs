/*
 * Keeps the local backpack in step with the server. For each change in a SyncBackpackItemsCmd, a
 * null item removes its slot; any other item is initialised and stored under its index. An open
 * skin window then re-initialises.
 */
using System;
using System.Collections.Generic;
public static class PackageHandler
{
    static Action<SyncBackpackItemsCmd> __onSyncBackpackItems;

    public static void RegisterHandler()
    {
        var mainScript = MainScript.Instance;
        // The delegate is built once and reused, so repeat registrations pass the same object.
        if (__onSyncBackpackItems == null) __onSyncBackpackItems = SyncBackpackItemsHandler;
        mainScript.Register<SyncBackpackItemsCmd>(__onSyncBackpackItems);
    }

    #region 消息处理

    private static void SyncBackpackItemsHandler(SyncBackpackItemsCmd cmd)
    {
        var package = PlayerDataManager.Instance.Data.Packages.BackPack;
        foreach (var kv in cmd.changes)
        {
            var idx = kv.Key;
            var item = kv.Value;
            if (item == null)
                package.Items.Remove(idx);
            else
            {
                item.Init();
                package.Items[idx] = item;
            }
        }
        if (Window<SkinWnd>.Exist)
            Window<SkinWnd>.Instance.Init();
    }
    #endregion
}
