using UnityEngine;

/// <summary>
/// 镜头控制 (on the local hero's prefab): keeps the scene camera (tagged "MainCamera") at Offset from
/// the hero, raised by the Eagle-Eye height. Only the local player's copy moves the camera.
/// </summary>
public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// 镜头 (its yaw turns the move stick's direction)
    /// </summary>
    public Transform Camera;
    /// <summary>
    /// 镜头相对英雄的位置
    /// </summary>
    public Vector3 Offset = new Vector3(0f, 12f, -8f);

    private Transform mTransform;
    private UnitInfo mUnitInfo;
    private float mPositionY;

    private void Awake()
    {
        mTransform = transform;
        mUnitInfo = GetComponent<UnitInfo>();
        if (Camera == null)
        {
            GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
            if (cameras.Length > 0)
                Camera = cameras[0].transform;
        }
    }

    private void LateUpdate()
    {
        if (Camera == null || mUnitInfo == null || !(mUnitInfo.Unit is LocalPlayer))
            return;

        Camera.position = mTransform.position + Offset + new Vector3(0f, mPositionY, 0f);
    }

    /// <summary>
    /// 镜头抬高 (鹰眼); 0 resets it.
    /// </summary>
    public void ApplyCameraPositionY(float y)
    {
        mPositionY = y;
    }
}
