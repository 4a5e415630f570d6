/*
 * Draws optional debug frames: two on/off switches stored in PlayerPrefs gate ShowBound, which
 * wraps a unit's collider, and ShowAttack, which marks an attack on a target. Each Show call
 * destroys the frame it is handed before deciding anything else, so the caller keeps the returned
 * object and passes it back on the next call; a null return means no frame exists now.
 */
using UnityEngine;

public static class ActionHelper
{
    public static bool ShowBoundFrame
    {
        // GetInt yields 0 for an unset key, so both frames start off until they are set.
        get { return PlayerPrefs.GetInt("ShowBoundFrame") == 1; }
        set { PlayerPrefs.SetInt("ShowBoundFrame", value ? 1 : 0); }
    }

    public static bool ShowAttackFrame
    {
        get { return PlayerPrefs.GetInt("ShowAttackFrame") == 1; }
        set { PlayerPrefs.SetInt("ShowAttackFrame", value ? 1 : 0); }
    }

    public static GameObject ShowBound(Unit owner, GameObject frame)
    {
        if (frame != null)
        {
            Object.Destroy(frame);
        }

        if (!ShowBoundFrame)
        {
            return null;
        }

        frame = Object.Instantiate(Resources.Load("BoundingShow"), owner.Transform.position, owner.Transform.rotation) as GameObject;
        frame.transform.SetParent(owner.Transform);
        frame.transform.localPosition = Vector3.zero;
        frame.transform.localRotation = Quaternion.identity;
        // Sized from the capsule collider: radius 0.5 and height 2 give a scale of (1, 2, 1).
        frame.transform.localScale = new Vector3(owner.Collider.radius * 2, owner.Collider.height, owner.Collider.radius * 2);

        return frame;
    }

    public static GameObject ShowAttack(Transform target, GameObject frame, Data.AttackDef data)
    {
        if (frame != null)
        {
            Object.Destroy(frame);
        }

        if (!ShowAttackFrame)
        {
            return null;
        }

        // Only Circle creates a frame; any other frame type shows none.
        switch (data.FramType)
        {
            case Data.EHitDefnitionFrame.Circle:
                frame = Object.Instantiate(Resources.Load("HitDefinitionShow")) as GameObject;
                break;
            default:
                return null;
        }

        frame.transform.SetParent(target);
        frame.transform.localPosition = Vector3.zero;
        frame.transform.localRotation = Quaternion.identity;
        frame.transform.localScale = Vector3.one;

        return frame;
    }
}
