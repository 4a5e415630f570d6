/*
 * Base behaviour for UI windows: subclasses override Name and ResourcesWnd, and a window that sets
 * ResourcesWnd gets a gold-and-gem bar added as a child when it opens. OnWindowResources fills
 * that bar from the player's attributes and runs again on reset. The bar's buttons open a recharge
 * window, and the Request helpers pass network commands on to MainScript.
 */
using System;
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    private Transform mResourcesWnd;

    public virtual string Name
    {
        get { return string.Empty; }
    }

    public virtual bool ResourcesWnd
    {
        get { return false; }
    }

    /// <summary>
    /// The bar is created only when ResourcesWnd is true; without it mResourcesWnd stays null and
    /// OnWindowResources returns early.
    /// </summary>
    public virtual void OnWindowOpen()
    {
        if (ResourcesWnd)
        {
            mResourcesWnd = UnityTools.AddChild("ResourcesWnd", this);
            OnWindowResources();
        }
    }
    public virtual void OnWindowClose()
    {
        UnityTools.Destroy(this);
    }

    public virtual void OnWindowReset()
    {
        UnityTools.SetActive(this, true);
        OnWindowResources();
    }

    public virtual void OnWindowResources()
    {
        if (mResourcesWnd == null)
            return;

        UserAttrib userAttrib = Singleton<PlayerDataManager>.Instance.UserAttrib;
        UILabel gold = UnityTools.GetComponent<UILabel>(mResourcesWnd, "AnchorTopLeft/ButtonGold/LabelGold");
        UILabel gem = UnityTools.GetComponent<UILabel>(mResourcesWnd, "AnchorTopLeft/ButtonGem/LabelGem");
        gold.text = userAttrib.Gold.ToString();
        gem.text = userAttrib.Gem.ToString();

        // Button messages are aimed at this window's GameObject so that its recharge handlers
        // receive them; depth +3 draws the bar above the window's own panel, so a panel at depth
        // 10 puts the bar at 13.
        mResourcesWnd.Find("AnchorTopLeft/ButtonGold").GetComponent<UIButtonMessage>().target = gameObject;
        mResourcesWnd.Find("AnchorTopLeft/ButtonGem").GetComponent<UIButtonMessage>().target = gameObject;
        mResourcesWnd.GetComponent<UIPanel>().depth = transform.GetComponent<UIPanel>().depth + 3;
    }

    public virtual void OnClickButtonRechargeGold(GameObject sender)
    {
        // Only one recharge window is opened at a time; a click while one exists does nothing.
        if (Window<RechargeWnd>.Exist)
            return;

        Window<RechargeWnd>.Open().Bind(ERechargeType.Gold);
    }

    public virtual void OnClickButtonRechargeGem(GameObject sender)
    {
        if (Window<RechargeWnd>.Exist)
            return;

        Window<RechargeWnd>.Open().Bind(ERechargeType.Gem);
    }

    /// <summary>
    /// Sends the command with a null handler, so no reply is handled here.
    /// </summary>
    public void Notify(RequestCmd cmd)
    {
        MainScript.Instance.Request(cmd, null);
    }

    public void Request(RequestCmd cmd, Action<string, Response> handler)
    {
        Request<Response>(cmd, handler);
    }

    public void Request<T>(RequestCmd cmd, Action<string, T> handler) where T : ICommand
    {
        MainScript.Instance.Request<T>(cmd, handler);
    }
}
