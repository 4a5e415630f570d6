// Stand-in for NGUI (EventDelegate): a callback in a widget's list (UIInput.onSubmit, UIToggle.onChange), run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    /// <summary>Adds the callback to the list unless an equal one is there already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del.mCallback == callback)
                return del;
        }
        EventDelegate added = new EventDelegate();
        added.mCallback = callback;
        list.Add(added);
        return added;
    }

    /// <summary>Runs every callback in the list, in the order they were added.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del.mCallback != null)
                del.mCallback();
        }
    }
}
