using UnityEngine;

/// <summary>
/// 忍者镖 (the Poison skill's prefab): circles with its owner and hands the owner to each blade's
/// ShurikenDefinition, which does the hitting.
/// </summary>
public class ShurikenComponent : MonoBehaviour
{
    /// <summary>
    /// 每个目标最多命中次数 (0 不限)
    /// </summary>
    public int PassNum;
    /// <summary>
    /// 旋转速度 (度/秒)
    /// </summary>
    public float RotateSpeed = 360f;

    private Unit mOwner;
    private float mAngle;

    public void Bind(Unit owner)
    {
        mOwner = owner;
        foreach (ShurikenDefinition blade in gameObject.GetComponentsInChildren<ShurikenDefinition>(true))
        {
            blade.Init(owner, PassNum);
        }
    }

    private void Update()
    {
        if (mOwner == null || mOwner.Transform == null)
            return;

        mAngle = (mAngle + RotateSpeed * Time.deltaTime) % 360f;
        transform.SetPositionAndRotation(mOwner.Transform.position, Quaternion.Euler(0f, mAngle, 0f));
    }
}
