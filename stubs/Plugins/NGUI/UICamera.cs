// Stand-in for NGUI (UICamera): the camera and screen position of the current touch event, set by whoever passes touches on.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static Vector2 lastEventPosition;
}
