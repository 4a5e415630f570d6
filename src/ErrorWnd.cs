/*
 * An error dialog with one message label. Its confirm button runs the optional ConfirmHandler and
 * then closes the window through Window<ErrorWnd>.
 */
using UnityEngine;

public class ErrorWnd : BaseWindow 
{
	public delegate void OnClickConfirmHandler();
	public OnClickConfirmHandler ConfirmHandler;
	
	private UILabel mLabelContent;   

	private void Awake()
	{
		mLabelContent = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelContent");
	}

	public void SetMessage(string content)
	{
		mLabelContent.text = content;
	}

	public void SetMessage(string content, params object[] args)
	{
		// content is a composite format string, and args fill its numbered placeholders.
		mLabelContent.text = string.Format(content, args);
	}
	
	public void OnClickButtonConfirm()
	{
		if (ConfirmHandler != null)
			ConfirmHandler();

		Window<ErrorWnd>.Close();
	}
}
