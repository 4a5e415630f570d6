/*
 * Pairs an item subtype number with the transform holding that slot's equipment.
 */
using UnityEngine;

public class EquipSlot : MonoBehaviour {

    // 对应Item.SubType
    public int SubType;

    // 装备
    public Transform EquipObject;
}
