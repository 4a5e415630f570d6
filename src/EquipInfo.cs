/*
 * At Start, rebinds this object's SkinnedMeshRenderer to the skeleton under its parent, matching
 * each Bones entry to the first transform of that name, so the equipment mesh follows the
 * character's bones.
 */
using UnityEngine;

public class EquipInfo : MonoBehaviour
{
    public string[] Bones;

    // Use this for initialization
    void Start()
    {
        var meshRenderer = GetComponent<SkinnedMeshRenderer>();
        if (meshRenderer != null)
        {
            // Index order must match the mesh's bone order; names with no match stay null.
            var bones = new Transform[Bones.Length];
            var transforms = transform.parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < Bones.Length; ++i)
            {
                string name = Bones[i];
                foreach (var candidate in transforms)
                {
                    if (candidate.name == name)
                    {
                        bones[i] = candidate;
                        break;
                    }
                }
            }

            meshRenderer.bones = bones;
        }
    }
}
