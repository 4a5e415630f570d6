/*
 * Shows a scrollable recharge list of either gem or gold packages, built from the matching
 * base-data manager. Bind or a tab click sets mRechargeType, and then Init starts the RebuildList
 * coroutine. That coroutine empties the grid, switches on the matching toggle, clones a hidden row
 * template for each package and repositions the grid. Each row carries its package as user data,
 * and the buy handlers read it back from the button's parent before opening a message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RechargeWnd : BaseWindow {
	private Transform mScrollView;
	private UIGrid mGrid;
	private Transform mItemGemControl;
	private Transform mItemGoldControl;
	private UIToggle mToggleGold;
	private UIToggle mToggleGem;

	public override bool ResourcesWnd { get { return true; } }

	/// <summary>
	/// Chooses which list RebuildList fills and which toggle it switches on. It starts as Gold and
	/// changes only through Bind or a tab click.
	/// </summary>
	private ERechargeType mRechargeType = ERechargeType.Gold;

	/// <summary>
	/// Lets callers set the type from outside. The list is rebuilt and the scroll view is sprung
	/// toward local position (-5, 0, 0) with strength 8, the same as in the tab handlers.
	/// </summary>
	public void Bind(ERechargeType type) {
		mRechargeType = type;
		Init ();
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(-5f, 0, 0), 8f);
	}
	//UnityMethods
	private void Awake() {
		mScrollView = transform.Find ("AnchorCenter/Scroll View");
		mGrid = UnityTools.GetComponent<UIGrid> (transform, "AnchorCenter/Scroll View/Grid");
		mItemGemControl = transform.Find ("AnchorCenter/Scroll View/Grid/ItemGemControl");
		mItemGoldControl = transform.Find ("AnchorCenter/Scroll View/Grid/ItemGoldControl");
		mToggleGold = UnityTools.GetComponent<UIToggle> (transform, "AnchorCenter/Grid/ToggleGold");
        mToggleGem = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/ToggleGem");
		// Both row templates sit inside the grid and are hidden here. RebuildList clones them and
		// activates only the clones.
		UnityTools.SetActive (mItemGemControl, false);
		UnityTools.SetActive (mItemGoldControl, false);
	}
	
	public void Init() {
		StartCoroutine(RebuildList());
	}

	private IEnumerator RebuildList() {
		foreach (Transform t in mGrid.GetChildList()) {
			UnityTools.Destroy(t);
		}
		// Waits for the end of the frame between clearing and filling, and again before
		// Reposition, so the grid is laid out after the new rows are in place.
		yield return new WaitForEndOfFrame ();
		switch(mRechargeType) {
		case ERechargeType.Gem:
			mToggleGem.value = true;
			foreach (RechargeGemBase rechargeGem in Singleton<RechargeGemBaseManager>.Instance.GetAllItem()) {
				Transform child = UnityTools.AddChild(mItemGemControl, mGrid);
				UnityTools.SetActive(child, true);
				UnityTools.SetUserData (child, rechargeGem);
				UILabel labelName = UnityTools.GetComponent<UILabel> (child, "LabelName");
				UILabel labelPrice = UnityTools.GetComponent<UILabel> (child, "ButtonBuyGem/LabelPrice");
				UITexture textureIcon = UnityTools.GetComponent<UITexture> (child, "Icon/TextureIcon");
				labelName.text = rechargeGem.Name;
				// Price is scaled by 0.01 and formatted with ".00", so 600 shows as 6.00 and 50
				// shows as .50 after the currency sign.
				labelPrice.text = string.Format("￥{0}",(rechargeGem.Price * 0.01f).ToString(".00"));
				textureIcon.mainTexture = Resources.Load<Texture> (rechargeGem.Icon);
				textureIcon.MakePixelPerfect();
			}
			break;
		case ERechargeType.Gold:
			mToggleGold.value = true;
			foreach (RechargeGoldBase rechargeGold in Singleton<RechargeGoldBaseManager>.Instance.GetAllItem()) {
				Transform child = UnityTools.AddChild(mItemGoldControl, mGrid);
				UnityTools.SetActive(child, true);
				UnityTools.SetUserData (child, rechargeGold);
				UILabel labelName = UnityTools.GetComponent<UILabel> (child, "LabelName");
				UILabel labelPrice = UnityTools.GetComponent<UILabel> (child, "ButtonBuyGold/LabelPrice");
				UITexture textureIcon = UnityTools.GetComponent<UITexture> (child, "Icon/TextureIcon");
				labelName.text = rechargeGold.Name;
				// Gold prices are shown as the raw Price, with no scaling or fixed decimals.
				labelPrice.text = string.Format("{0}",rechargeGold.Price);
				textureIcon.mainTexture = Resources.Load<Texture> (rechargeGold.Icon);
				textureIcon.MakePixelPerfect();
			}
			break;
		}
		yield return new WaitForEndOfFrame ();
		mGrid.Reposition ();
	}

	private void OnClickButtonGem(GameObject sender) {
		// Clicking the tab already shown does nothing, so no rebuild starts.
		if (mRechargeType == ERechargeType.Gem) {
			return;
		}
		mRechargeType = ERechargeType.Gem;
		Init ();
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(-5f, 0, 0), 8f);
	}

	private void OnClickButtonGold(GameObject sender) {
		if (mRechargeType == ERechargeType.Gold) {
			return;
		}
		mRechargeType = ERechargeType.Gold;
		Init ();
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(-5f, 0, 0), 8f);
	}

	private void OnClickButtonBuyGold(GameObject sender) {
		// The row holding the package is the button's direct parent. A click on a row with no
		// package data is ignored; otherwise only a message box opens.
		RechargeGoldBase rechargeGoldBase = UnityTools.GetUserData<RechargeGoldBase> (sender.transform.parent);
		if (rechargeGoldBase == null) {
			return;
		}
        Window<MessageWnd>.Open().SetMessage("充值未开放!", EMessageStyle.OK);
    }

	private void OnClickButtonBuyGem(GameObject sender) {
		RechargeGemBase rechargeGemBase = UnityTools.GetUserData<RechargeGemBase> (sender.transform.parent);
		if (rechargeGemBase == null) {
			return;
		}
        Window<MessageWnd>.Open().SetMessage("充值未开放!", EMessageStyle.OK);
    }

    private void OnClickButtonClose(GameObject sender) {
		Window<RechargeWnd>.Close ();
	}
}
