/*
 * Declares an empty window type that adds nothing to BaseWindow.
 */
using UnityEngine;

public class FightHawkeye : BaseWindow
{    
}
