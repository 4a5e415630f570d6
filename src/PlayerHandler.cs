/*
 * Handles two server messages. An attribute sync hands the new attributes to PlayerDataManager and
 * refreshes the in-game window's resources, and a server notice is logged and queued on the
 * announcement window.
 */
using UnityEngine;
using System;
public static class PlayerHandler
{
    static Action<SyncPlayerAttribCmd>      __onSyncPlayerAttrib;
    static Action<ReceiveNoticeFromServerCmd> __onReceiveNoticeFromServer;

    public static void RegisterHandler()
    {
        var mainScript = MainScript.Instance;

        // Each delegate is cached once, so repeat registrations pass the same instance.
        if (__onSyncPlayerAttrib == null)
            __onSyncPlayerAttrib = SyncPlayerAttrib;
        mainScript.Register<SyncPlayerAttribCmd>(__onSyncPlayerAttrib);
        
        if (__onReceiveNoticeFromServer == null)
            __onReceiveNoticeFromServer = ReceiveNoticeFromServer;         
       mainScript.Register<ReceiveNoticeFromServerCmd>(__onReceiveNoticeFromServer);
    }

    #region 消息处理

    // 玩家属性
    static void SyncPlayerAttrib(SyncPlayerAttribCmd cmd)
    {
        PlayerDataManager.Instance.OnUserAttrib(cmd.attrib);

        // 更新UI
        Window<InGameMainWnd>.ResourcesAll();
    }
    static void ReceiveNoticeFromServer(ReceiveNoticeFromServerCmd cmd)
    {
        Debug.Log("信息: " + cmd.notice + " 延迟: " + cmd.delay + " 滚动次数: " + cmd.number);

        // cmd.delay is only logged; cmd.number is passed on with the notice text.
        AnnounceWnd.Instance.AddContext(100000, cmd.number, cmd.notice);
    }
        #endregion
}
