// Stand-in for NGUI (UIInput): a text field; holds its text and runs onSubmit when the player submits it.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    /// <summary>The player pressed Enter in the field: runs the onSubmit callbacks.</summary>
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
