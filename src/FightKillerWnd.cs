/*
 * Shows kill notices: each KillerData given to AddKillerData is stored and drawn as a row cloned
 * from a hidden template into a grid. When three or more rows are listed, the first is destroyed
 * before the new one is added. Each row removes itself after two seconds, and the grid is
 * repositioned at frame end after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightKillerWnd : BaseWindow
{
    UIGrid mGrid;
    Transform mItemControl;

    List<KillerData> mKillerDataList = new List<KillerData>();

    public void AddKillerData(KillerData data)
    {
        mKillerDataList.Add(data);

        StartCoroutine(ShowKill(data));
    }

    void Awake()
    {
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorLeft/Grid");
        mItemControl = transform.Find("AnchorLeft/Grid/ItemControl");
        UnityTools.SetActive(mItemControl, false);
    }

    IEnumerator ShowKill(KillerData data)
    {
        if (mGrid.GetChildList().Count >= 3)
        {
            UnityTools.Destroy(mGrid.GetChild(0));
        }

        Transform itemControl = UnityTools.AddChild(mItemControl, mGrid);
        UnityTools.SetActive(itemControl, true);

        UILabel labelAttackerName = UnityTools.GetComponent<UILabel>(itemControl, "Sprite/LabelAttackerName");
        UILabel labelDeadName = UnityTools.GetComponent<UILabel>(itemControl, "Sprite/LabelDeadName");

        labelAttackerName.text = data.AttackerName;
        labelDeadName.text = data.DeadName;

        StartCoroutine(DestroyAfterDelay(itemControl));

        yield return new WaitForEndOfFrame();
        mGrid.Reposition();
    }

    IEnumerator DestroyAfterDelay(Transform target)
    {
        yield return new WaitForSeconds(2);

        // The null check skips a row that is already destroyed, such as one pushed out as the
        // oldest by later notices.
        if (null != target)
        {
            UnityTools.Destroy(target);

            yield return new WaitForEndOfFrame();
            mGrid.Reposition();
        }
    }
}
