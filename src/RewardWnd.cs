/*
 * Lists rewards as rows cloned from one hidden template, one row for each BindGold, BindGem or
 * BindItem call. Rows are never removed here, so successive calls append to the list, and each
 * call repositions the grid after adding its own row.
 */
using UnityEngine;

public class RewardWnd : BaseWindow {
	private UIGrid mGrid;
	private Transform mItemControl;
	//UnityMethods
	private void Awake() {
		mGrid = UnityTools.GetComponent<UIGrid> (transform, "AnchorCenter/Scroll View/Grid");
		mItemControl = transform.Find ("AnchorCenter/Scroll View/Grid/ItemControl");
		UnityTools.SetActive (mItemControl, false);
	}

	/// <summary>
	/// Gold and gem rows differ only in their fixed sprite name. For example, num 5 gives the label
	/// x5.
	/// </summary>
	public void BindGold(int num) {
		Transform child = UnityTools.AddChild(mItemControl, mGrid);
		UnityTools.SetActive(child, true);
		UILabel labelNum = UnityTools.GetComponent<UILabel> (child, "LabelNum");
		UISprite spriteIcon = UnityTools.GetComponent<UISprite> (child, "SpriteIcon");
		labelNum.text = string.Format ("x{0}", num);
		spriteIcon.spriteName = "金币";
		spriteIcon.MakePixelPerfect ();
		mGrid.Reposition ();
	}

	public void BindGem(int num) {
		Transform child = UnityTools.AddChild(mItemControl, mGrid);
		UnityTools.SetActive(child, true);
		UILabel labelNum = UnityTools.GetComponent<UILabel> (child, "LabelNum");
		UISprite spriteIcon = UnityTools.GetComponent<UISprite> (child, "SpriteIcon");
		labelNum.text = string.Format ("x{0}", num);
		spriteIcon.spriteName = "钻石";
		spriteIcon.MakePixelPerfect ();
		mGrid.Reposition ();
	}

	/// <summary>
	/// An id with no ItemBase adds no row. Otherwise the label joins the item name and the count,
	/// such as the name followed by x3, and the icon uses a fixed sprite name rather than the
	/// item's own icon.
	/// </summary>
	public void BindItem(int id, int num) {
		ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem (id);
		if (itemBase == null) {
			return;
		}
		Transform child = UnityTools.AddChild(mItemControl, mGrid);
		UnityTools.SetActive(child, true);
		UILabel labelNum = UnityTools.GetComponent<UILabel> (child, "LabelNum");
		UISprite spriteIcon = UnityTools.GetComponent<UISprite> (child, "SpriteIcon");
		labelNum.text = string.Format ("{0}x{1}", itemBase.Name, num);
		spriteIcon.spriteName = "问号";
		spriteIcon.MakePixelPerfect ();
		mGrid.Reposition ();
	}

    private void OnClickButtonClose(GameObject sender) {
        Window<RewardWnd>.Close();
    }
}
