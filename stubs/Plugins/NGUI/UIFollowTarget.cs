// Stand-in for NGUI HUD Text (UIFollowTarget): holds the world object the HUD element follows.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
}
