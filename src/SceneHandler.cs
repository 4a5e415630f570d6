/*
 * Registers handlers with the main script for adding players to a scene, removing a player and
 * changing scene. The handler bodies contain no statements, so these messages cause no work here.
 */
using UnityEngine;
using System;

public static class SceneHandler
{
    static Action<AddPlayersToSceneCmd>         __onAddPlayersToScene;
    static Action<RemovePlayerFromSceneCmd>     __onRemovePlayerFromScene;
    static Action<NotifyChangeSceneCmd>         __onNotifyChangeScene;

    public static void RegisterHandler()
    {
        var mainScript = MainScript.Instance;

        // Delegates are cached once, so every registration passes the same instance.
        if (__onAddPlayersToScene == null)
            __onAddPlayersToScene = AddPlayersToSceneHandler;
        mainScript.Register<AddPlayersToSceneCmd>(__onAddPlayersToScene);

        if (__onRemovePlayerFromScene == null)
            __onRemovePlayerFromScene = RemovePlayerFromSceneHandler;
        mainScript.Register<RemovePlayerFromSceneCmd>(__onRemovePlayerFromScene);

        if (__onNotifyChangeScene == null)
            __onNotifyChangeScene = NotifyChangeSceneHandler;
        mainScript.Register<NotifyChangeSceneCmd>(__onNotifyChangeScene);
    }

    #region 消息处理
    static void AddPlayersToSceneHandler(AddPlayersToSceneCmd cmd)
    {

    }

    static void RemovePlayerFromSceneHandler(RemovePlayerFromSceneCmd cmd)
    {

    }

    static void NotifyChangeSceneHandler(NotifyChangeSceneCmd cmd)
    {

    }
    #endregion
}
