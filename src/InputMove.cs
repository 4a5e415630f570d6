/*
 * Floating movement joystick. A press moves the stick to the touch point and shows it, and
 * dragging keeps the knob within 70 units while turning its offset into mDelta. An arrow shows the
 * drag direction once the deflection exceeds 0.2. Update copies mDelta into InputHelper.DeltaMove
 * every frame, so a release, which zeroes mDelta, stops movement on the next frame.
 */
using UnityEngine;

public class InputMove : MonoBehaviour
{

    private Transform mTransform;
    private Transform mBackground;
    private Transform mTouch;
    private Transform mArrow;
    private Vector2 mDelta;
    private float mRadius = 70;
    private Vector2 mOriginPos;
    private BoxCollider _collider;
    private Vector2 oldCollider;
    private int isPress;
    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        mBackground = transform.Find("Background");
        mTouch = transform.Find("Background/Touch");
        mArrow = transform.Find("Background/Arrow");
        _collider = transform.GetComponent<BoxCollider>();
        oldCollider = _collider.size;
        // Saved before ResetJoystick so that every reset returns the stick here.
        mOriginPos = mTransform.position;

        ResetJoystick();
    }

    private void OnDisable()
    {
        ResetJoystick();
        InputHelper.DeltaMove = Vector2.zero;
    }

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            OnLookTarget();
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
        Vector3 planeIntersectPoint = ray.GetPoint(0.0f);
        if (planeIntersectPoint.x != 0 || planeIntersectPoint.y != 0)
        {
            planeIntersectPoint = mTouch.InverseTransformDirection(planeIntersectPoint);
            planeIntersectPoint = mTouch.TransformDirection(planeIntersectPoint);
            planeIntersectPoint.z = 0f;
        }

        mTouch.position = planeIntersectPoint;
        // Keeps the knob inside a circle of radius mRadius (70).
        mTouch.localPosition = Vector3.ClampMagnitude(mTouch.localPosition, mRadius);
        // Uses the same scale as the attack stick: the factor is about 1.015, so a knob at full
        // radius gives a magnitude of about 1.015.
        mDelta = mTouch.localPosition / mRadius * Mathf.InverseLerp(mRadius, 2, 1);

        if (mDelta.magnitude > 0.2f)
        {
            UnityTools.SetActive(mArrow, true);
            // Atan2(x, y) measures from +y, and -57.29578 converts radians to degrees with the
            // sign flipped: mDelta (0, 1) gives 0° and (1, 0) gives -90°.
            mArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(mDelta.x, mDelta.y) * -57.29578f));
        }
        else
        {
            UnityTools.SetActive(mArrow, false);
        }
    }

    public void Update()
    {
        // Written every frame even when zero, so any reset of mDelta reaches InputHelper on the
        // next frame.
        InputHelper.DeltaMove = mDelta;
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
        // Re-running OnDrag after moving the stick puts the knob near its center, so mDelta starts
        // near zero and the arrow stays hidden.
        OnDrag(Vector2.zero);
    }

    private void ResetJoystick()
    {
        NGUITools.SetActive(mBackground.gameObject, false);
        mDelta = Vector2.zero;
        mTouch.localPosition = Vector2.zero;
        mTransform.position = mOriginPos;
    }
}
