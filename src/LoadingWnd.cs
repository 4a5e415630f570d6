/*
 * A loading screen that shows a random tip from LoadingTipsManager when it starts. DebugTips
 * replaces that tip only when debug is true.
 */
using UnityEngine;

public class LoadingWnd : BaseWindow 
{
	private UILabel mLabelTip;

	private void Awake()
	{
		mLabelTip = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelTip");
	}

	public void DebugTips(string tip,bool debug)
	{
		if(debug)
		{
			mLabelTip.text = tip;
		}
	}

	void Start()
	{
		// Random.Range with int bounds excludes the maximum, so the index stays inside the tip
		// array.
		mLabelTip.text = Singleton<LoadingTipsManager>.Instance.GetAllItem()[UnityEngine.Random.Range(0, Singleton<LoadingTipsManager>.Instance.GetAllItem().Length)].Tip;
	}	

}
