/*
 * Floating attack joystick for NGUI. A press moves the whole stick to the touch point and shows
 * it, and dragging keeps the knob within a 70-unit circle while turning its offset into mDelta.
 * Update raises InputHelper.Attack with that direction once the deflection passes 0.2. Releasing
 * or disabling hides the stick, returns it to its start position and clears the attack input.
 */
using UnityEngine;

public class InputAttack : MonoBehaviour
{
    private Transform mTransform;
    private Transform mBackground;
    private Transform mTouch;
    private Vector2 mDelta;
    private float mRadius = 70;
    private Vector2 mOriginPos;
    private bool attack;
    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        mBackground = transform.Find("Background");
        mTouch = transform.Find("Background/Touch");
        // Captured before ResetJoystick, which moves the stick back to this point.
        mOriginPos = mTransform.position;

        ResetJoystick();
    }

    private void OnDisable()
    {
        ResetJoystick();
        InputHelper.DeltaAttack = Vector2.zero;
    }

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            OnLookTarget();
            attack = true;
        }
        else
        {
            ResetJoystick();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (mTouch == null)
        {
            return;
        }

        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        // GetPoint(0) is the ray origin, which is the touched point in world space.
        Vector3 planeIntersectPoint = ray.GetPoint(0.0f);
        if (planeIntersectPoint.x != 0 || planeIntersectPoint.y != 0)
        {
            planeIntersectPoint = mTouch.InverseTransformDirection(planeIntersectPoint);
            planeIntersectPoint = mTouch.TransformDirection(planeIntersectPoint);
            planeIntersectPoint.z = 0f;
        }

        mTouch.position = planeIntersectPoint;
        // Keeps the knob inside a circle of radius mRadius, so the stick's deflection stays
        // within about 0 to 1.
        mTouch.localPosition = Vector3.ClampMagnitude(mTouch.localPosition, mRadius);
        // InverseLerp(70, 2, 1) = (1 - 70) / (2 - 70) ≈ 1.015, so a knob at local (35, 0) gives
        // mDelta ≈ (0.507, 0).
        mDelta = mTouch.localPosition / mRadius * Mathf.InverseLerp(mRadius, 2, 1);
    }

    public void Update()
    {
        // Below 0.2 nothing is written, so small wobbles neither start nor stop an attack; only
        // ResetJoystick clears it.
        if (mDelta.magnitude > 0.2f)
        {
            InputHelper.Attack = true;
            InputHelper.DeltaAttack = mDelta;
        }
    }

    private void OnLookTarget()
    {
        NGUITools.SetActive(mBackground.gameObject, true);
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 planeIntersectPoint = ray.GetPoint(0.0f);
        if (planeIntersectPoint.x != 0 || planeIntersectPoint.y != 0)
        {
            planeIntersectPoint = mTouch.InverseTransformDirection(planeIntersectPoint);
            planeIntersectPoint = mTouch.TransformDirection(planeIntersectPoint);
            planeIntersectPoint.z = 0f;
        }

        mTransform.position = planeIntersectPoint;
        // Placing the stick at the touch point first lets the knob land near its center, so mDelta
        // starts near zero.
        OnDrag(Vector2.zero);
    }

    private void ResetJoystick()
    {
        NGUITools.SetActive(mBackground.gameObject, false);
        mDelta = Vector2.zero;
        mTouch.localPosition = Vector2.zero;
        mTransform.position = mOriginPos;

        InputHelper.Attack = false;
        InputHelper.DeltaAttack = Vector2.zero;
    }
}
