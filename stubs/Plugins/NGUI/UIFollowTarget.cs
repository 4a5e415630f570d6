// Stand-in for NGUI HUD Text (UIFollowTarget): holds the world object the HUD element follows, and (destroyWithTarget, on by
// default) destroys the element once that object is gone.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public bool destroyWithTarget = true;

    private void Update()
    {
        if (target == null && destroyWithTarget)
            Destroy(gameObject);
    }
}
