// Stand-in for NGUI (UIWidgetContainer): the base of grids, toggles, progress bars and buttons.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
