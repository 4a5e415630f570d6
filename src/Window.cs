/*
 * A static registry per window type in which each T has at most one tracked instance. That
 * instance is created under WindowRoot.Instance.UI through UnityTools.AddChild, using the type's
 * name. Open calls OnWindowClose on any existing instance before replacing it. Close clears the
 * instance and fires the one-shot OnClose callback, while Show and Hide only toggle the active
 * state.
 */
using UnityEngine;
using System;

public class Window<T> where T : BaseWindow
{
	public static Action OnClose;
	public static Action OnGame;

	private static T mInstance;
	public static T Instance
	{
		get { return mInstance; }
	}

    public static T Open()
    {
        return OpenWindow();
    }

	public static T Open(Action handler)
	{
		// This replaces any handler left from an earlier open without firing it.
		OnClose = handler;
   
		return OpenWindow();
	}

	
	public static bool Exist
	{
		get {return mInstance != null;}
	}

	public static T OpenWindow()
	{
		// The implicit bool uses Unity's object check, so a destroyed instance counts as absent.
		if (mInstance)
			mInstance.OnWindowClose();

		string name = typeof(T).ToString();

		Transform window = UnityTools.AddChild(name, WindowRoot.Instance.UI);
		if (window == null)
			return null;
		mInstance = window.GetComponent<T>();
		// The component is added at runtime when the created object lacks one.
		if (mInstance == null)
			mInstance = UnityTools.AddComponent<T>(window);
		mInstance.OnWindowOpen();

		return mInstance;
	}

	/// <summary>
	/// The instance is cleared before OnClose runs, so the callback can open a new window. The
	/// callback is dropped before it fires, so a handler it sets stays for the new window.
	/// </summary>
	public static void Close()
	{
		if (mInstance == null)
			return;

		mInstance.OnWindowClose();

		mInstance = null;

		Action onClose = OnClose;
		OnClose = null;
		if (onClose != null)
			onClose();
	}

	public static void Show()
	{
		if (mInstance == null)
			return;
		UnityTools.SetActive(mInstance, true);
	}

	public static void Hide()
	{
		if (mInstance == null)
			return;
		UnityTools.SetActive(mInstance, false);
	}

	public static void CloseAll()
	{
        // ErrorWnd windows are skipped and stay open. Every other window receives an OnClose
        // message and is then destroyed.
        foreach (BaseWindow obj in WindowRoot.Instance.UI.GetComponentsInChildren<BaseWindow>())
        {
            if (obj.GetComponent<ErrorWnd>() != null)
                continue;
            obj.gameObject.SendMessage("OnClose",SendMessageOptions.DontRequireReceiver);
            UnityTools.Destroy(obj);
        }
	}
    public static void ResourcesAll()
    {
        foreach (BaseWindow obj in WindowRoot.Instance.UI.GetComponentsInChildren<BaseWindow>())
        {           
            obj.OnWindowResources();
        }
    }

}
