// Stand-in for NGUI (UIButtonMessage): on a click, sends functionName (with this button's object) to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>The object that receives the message; this button's own object when not set.</summary>
    public GameObject target;
    public string functionName;

    /// <summary>The click NGUI's UICamera sends to the pressed object.</summary>
    private void OnClick()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
            return;
        if (string.IsNullOrEmpty(functionName))
            return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
