// Stand-in for NGUI (UIToggle): a checkbox or, with a group, a radio button; holds its value and runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    private static List<UIToggle> sActive = new List<UIToggle>();

    /// <summary>Toggles of the same non-zero group are radio buttons: turning one on turns the others off.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
                return;
            mValue = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in sActive.ToArray())
                {
                    if (other != null && other != this && other.group == group)
                        other.value = false;
                }
            }
            EventDelegate.Execute(onChange);
        }
    }

    private void OnEnable()
    {
        sActive.RemoveAll(t => t == null);
        if (!sActive.Contains(this))
            sActive.Add(this);
    }

    private void OnDisable()
    {
        sActive.Remove(this);
    }

    /// <summary>The click NGUI's UICamera sends: a radio button turns on, a checkbox flips.</summary>
    private void OnClick()
    {
        value = group != 0 || !mValue;
    }
}
