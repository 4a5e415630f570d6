using UnityEngine;

/// <summary>
/// 携带数据: the row data a UI element carries (UnityTools.SetUserData / GetUserData).
/// </summary>
public class UserData : MonoBehaviour
{
    public object Data;
}
