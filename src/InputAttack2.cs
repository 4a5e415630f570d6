/*
 * Attack button that deactivates its own object at Start, so it stays off until other code turns
 * it on. A press sets InputHelper.Attack and a release clears it, and both copy mDelta into
 * InputHelper.DeltaAttack.
 */
using UnityEngine;

public class InputAttack2 : MonoBehaviour
{
    private Vector2 mDelta;
    private float mRadius = 70;
    private Vector2 mOriginPos;
    private bool attack;
    // Use this for initialization
    void Start()
    {
        transform.gameObject.SetActive(false);
    }

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // OnLookTarget runs OnDrag, so mDelta is refreshed from the press position before it
            // is published.
            OnLookTarget();
            InputHelper.Attack = true;
            InputHelper.DeltaAttack = mDelta;
        }
        else
        {
            // A release still publishes the last mDelta, so DeltaAttack keeps the final drag
            // point.
            attack = false;
            InputHelper.Attack = false;
            InputHelper.DeltaAttack = mDelta;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 planeIntersectPoint = ray.GetPoint(0.0f);
        if (planeIntersectPoint.x != 0 || planeIntersectPoint.y != 0)
        {
            planeIntersectPoint = transform.InverseTransformDirection(planeIntersectPoint);
            planeIntersectPoint = transform.TransformDirection(planeIntersectPoint);
            planeIntersectPoint.z = 0f;
        }

        mDelta = transform.localPosition / mRadius * Mathf.InverseLerp(mRadius, 2, 1);
        // Only this assignment survives, so mDelta holds the touched point's world x and y.
        mDelta = planeIntersectPoint;
    }

    private void OnLookTarget()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 planeIntersectPoint = ray.GetPoint(0.0f);
        if (planeIntersectPoint.x != 0 || planeIntersectPoint.y != 0)
        {
            planeIntersectPoint = transform.InverseTransformDirection(planeIntersectPoint);
            planeIntersectPoint = transform.TransformDirection(planeIntersectPoint);
            planeIntersectPoint.z = 0f;
        }

        OnDrag(Vector2.zero);
    }

    public void Update()
    {
    }

}
