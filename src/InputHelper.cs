/*
 * Shared static input state: move and attack vectors and an attack flag.
 */
using UnityEngine;

public class InputHelper
{
    public static Vector2 DeltaMove;
    public static Vector2 DeltaAttack;
    public static bool Attack;
}
