/*
 * A dialog with a title, a content label and a grid holding confirm and cancel buttons. The
 * SetMessage overloads set the text and choose a button layout, defaulting to both buttons. The
 * SetMessageFormat overloads that take no style only format text and leave the buttons as they
 * were. Each button runs its optional handler and then closes the window through
 * Window<MessageWnd>, so handlers must be assigned before the user clicks.
 */
using UnityEngine;

public class MessageWnd : BaseWindow 
{
	public delegate void OnClickConfirmHandler();
	public delegate void OnClickCancelHandler();
	public OnClickConfirmHandler ConfirmHandler;
	public OnClickCancelHandler CancelHandler;
	
	private UILabel mLabelTitle;
	private UILabel mLabelContent;
	private UIGrid mGrid;
	private Transform mButtonConfirm;
	private Transform mButtonCancel;

	private void Awake()
	{
		mLabelTitle = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelTitle");
		mLabelContent = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelContent");
		mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Grid");
		// The buttons are kept as plain transforms because SetWindowStyle only toggles whether
		// they are active.
		mButtonConfirm = transform.Find("AnchorCenter/Grid/ButtonConfirm");
		mButtonCancel = transform.Find("AnchorCenter/Grid/ButtonCancel");
	}

	public void SetMessage(string content)
	{       
		mLabelContent.text = content;
		SetWindowStyle(EMessageStyle.OK_CANCEL);
	}

	public void SetMessage(string title, string content)
	{
		mLabelTitle.text = title;
		mLabelContent.text = content;
		SetWindowStyle(EMessageStyle.OK_CANCEL);
	}

	public void SetMessage(string content, EMessageStyle style)
	{
		mLabelContent.text = content;
		SetWindowStyle(style);
	}

	public void SetMessage(string title, string content, EMessageStyle style)
	{
		mLabelTitle.text = title;
		mLabelContent.text = content;
		SetWindowStyle(style);
	}

	/// <summary>
	/// No style is applied here, so the button layout stays as the prefab or an earlier call left
	/// it.
	/// </summary>
	public void SetMessageFormat(string content, params object[] args)
	{
		mLabelContent.text = string.Format(content, args);
	}

	public void SetMessageFormat(string title, string content, params object[] args)
	{
		mLabelTitle.text = title;
		mLabelContent.text = string.Format(content, args);
	}

	public void SetMessageFormat(string content, EMessageStyle style, params object[] args)
	{
		mLabelContent.text = string.Format(content, args);
		SetWindowStyle(style);
	}

	public void SetMessageFormat(string title, string content, EMessageStyle style, params object[] args)
	{
		mLabelTitle.text = title;
		mLabelContent.text = string.Format(content, args);
		SetWindowStyle(style);
	}

	/// <summary>
	/// OK and CANCLE each show their own button and hide the other. Reposition re-lays out the
	/// grid so the remaining buttons line up.
	/// </summary>
	private void SetWindowStyle(EMessageStyle style)
	{
		switch (style)
		{
			case EMessageStyle.OK_CANCEL:
				UnityTools.SetActive(mButtonConfirm, true);
				UnityTools.SetActive(mButtonCancel, true);
				break;
			case EMessageStyle.OK:
				UnityTools.SetActive(mButtonConfirm, true);
				UnityTools.SetActive(mButtonCancel, false);
				break;
			case EMessageStyle.CANCLE:
				UnityTools.SetActive(mButtonConfirm, false);
				UnityTools.SetActive(mButtonCancel, true);
				break;
		}
		mGrid.Reposition();
	}
	
	/// <summary>
	/// The handler runs before Close, so it can still reach this dialog through
	/// Window&lt;MessageWnd&gt;.Instance.
	/// </summary>
	public void OnClickButtonConfirm()
	{
		if (ConfirmHandler != null)
			ConfirmHandler();

		Window<MessageWnd>.Close();
	}

	public void OnClickButtonCancle()
	{
		if (CancelHandler != null)
			CancelHandler();

		Window<MessageWnd>.Close();
	}
}
