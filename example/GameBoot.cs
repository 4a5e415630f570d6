// The Unity player's part of starting the game, shared by the example and the tests: it builds the boot scene's
// objects with their inspector values, then passes typed input and clicks on and reads the open windows.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GameBoot
{
    /// <summary>
    /// A fresh start: ends what a previous start left, then builds the boot scene.
    /// streamingAssets, when given, is the folder of another build's config.properties.
    /// </summary>
    public static void Start(string streamingAssets = null)
    {
        EngineLoop.Reset();
        if (streamingAssets != null)
            Application.streamingAssetsPath = streamingAssets;

        GameObject main = new GameObject("MainScript");
        main.AddComponent<AudioSource>();
        MainScript script = main.AddComponent<MainScript>();
        script.ServerEnv = Constant.ServerEnv.Local;
        script.AudioMixers = new UnityEngine.Audio.AudioMixer();
        main.AddComponent<NetworkModule>();
        main.AddComponent<NetworkManager>().Address = "127.0.0.1";

        GameObject root = new GameObject("WindowRoot");
        root.AddComponent<UIRoot>();
        WindowRoot windowRoot = root.AddComponent<WindowRoot>();
        windowRoot.UI = new GameObject("UI").transform;
        windowRoot.UI.parent = root.transform;
        windowRoot.HUD = new GameObject("HUD").transform;
        windowRoot.HUD.parent = root.transform;
        UICamera.currentCamera = new GameObject("UICamera").AddComponent<Camera>();
        UnityEngine.Object.DontDestroyOnLoad(UICamera.currentCamera.gameObject);
    }

    /// <summary>The open windows, the way the player sees them.</summary>
    public static List<BaseWindow> Windows()
    {
        List<BaseWindow> windows = new List<BaseWindow>();
        if (WindowRoot.Instance != null)
        {
            foreach (BaseWindow window in WindowRoot.Instance.UI.GetComponentsInChildren<BaseWindow>())
            {
                if (window.gameObject.activeInHierarchy)
                    windows.Add(window);
            }
        }
        return windows;
    }

    /// <summary>Frames until the window is open and the loading overlay and screen have gone, as a player waits for the screen.</summary>
    public static bool Wait(string name, int maxFrames = 3000)
    {
        if (!EngineLoop.RunUntil(() => Window(name) != null && Window("EmptyForLoadingWnd") == null && (name == "LoadingWnd" || Window("LoadingWnd") == null), maxFrames))
            return false;
        // the frame that shows it (its Start runs before)
        EngineLoop.Frame();
        return true;
    }

    public static BaseWindow Window(string name)
    {
        foreach (BaseWindow window in Windows())
        {
            if (window.GetType().Name == name)
                return window;
        }
        return null;
    }

    /// <summary>
    /// Each open window and the texts of its active labels, its icons and cool-downs; in a fight also each unit's name box (its name, HP bar and
    /// hit numbers, where the unit stands) and the pickups on the ground.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (BaseWindow window in Windows())
        {
            text.Append("[" + window.GetType().Name + "]");
            foreach (UILabel label in window.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                    text.Append(" " + label.name + "=" + label.text);
            }
            foreach (UIInput input in window.GetComponentsInChildren<UIInput>())
            {
                if (!string.IsNullOrEmpty(input.value))
                    text.Append(" " + input.name + "=" + input.value);
            }
            // the icons the code sets, and the cool-down sweeps under way
            foreach (UISprite sprite in window.GetComponentsInChildren<UISprite>())
            {
                if (!string.IsNullOrEmpty(sprite.spriteName))
                    text.Append(" " + sprite.name + "=" + sprite.spriteName);
                if (sprite.fillAmount > 0f && sprite.fillAmount < 1f)
                    text.Append(" " + sprite.name + "=" + sprite.fillAmount.ToString("0%", System.Globalization.CultureInfo.InvariantCulture));
            }
            text.AppendLine();
        }
        if (WindowRoot.Instance != null)
        {
            foreach (UnitNameBox box in WindowRoot.Instance.HUD.GetComponentsInChildren<UnitNameBox>())
            {
                text.Append("{" + Place(box.GetComponent<UIFollowTarget>().target.parent) + "}");
                foreach (UILabel label in box.GetComponentsInChildren<UILabel>())
                {
                    if (!string.IsNullOrEmpty(label.text))
                        text.Append(" " + label.name + "=" + label.text);
                }
                text.AppendLine(" HP=" + box.GetComponentInChildren<UISlider>().value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        foreach (RandomItemBase item in UnityEngine.Object.FindObjectsOfType<RandomItemBase>())
            text.AppendLine("{" + Place(item.transform) + "} " + item.ItemType);
        return text.ToString();
    }

    /// <summary>Where an object stands on the ground (x, z).</summary>
    private static string Place(Transform transform)
    {
        return "(" + transform.position.x.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ", " + transform.position.z.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ")";
    }

    /// <summary>Types text into an input under an open window, as a player would; submit ends it with the return key.</summary>
    public static void Type(string window, string path, string value, bool submit)
    {
        UIInput input = Window(window).transform.Find(path).GetComponent<UIInput>();
        input.value = value;
        if (submit)
            input.Submit();
    }

    /// <summary>A click: the button's message reaches the window, with the button as sender where it takes one.</summary>
    public static void Click(string window, string method, string button = null)
    {
        BaseWindow target = Window(window);
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object[] args = info.GetParameters().Length == 0 ? null
            : new object[] { button == null ? target.gameObject : target.transform.Find(button).gameObject };
        info.Invoke(target, args);
    }

    /// <summary>A touch on a control (a joystick or a button) of an open window at a screen point: press, drag to, release.</summary>
    public static void Touch(string window, string path, string phase, float x, float y)
    {
        GameObject control = Window(window).transform.Find(path).gameObject;
        Vector2 last = UICamera.lastEventPosition;
        UICamera.lastEventPosition = new Vector2(x, y);
        if (phase == "press")
            control.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        else if (phase == "drag")
            control.SendMessage("OnDrag", UICamera.lastEventPosition - last, SendMessageOptions.DontRequireReceiver);
        else
            control.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }
}
