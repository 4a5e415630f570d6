/*
 * Shows a short combat hint at the top of the screen and closes itself three seconds after the
 * window starts.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// 战斗提示界面
/// </summary>
public class FightTipWnd : BaseWindow
{
    private UILabel mLabelDesc;

    /// <summary>
    /// Sets the hint text; the label is cached in Awake, so this must be called after Awake has
    /// run.
    /// </summary>
    public void Bind(string text)
    {
        mLabelDesc.text = text;
    }

    private void Awake()
    {
        mLabelDesc = UnityTools.GetComponent<UILabel>(transform, "AnchorTop/LabelDesc");
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        Window<FightTipWnd>.Close();
    }
}
