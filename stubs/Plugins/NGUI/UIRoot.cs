// Stand-in for NGUI (UIRoot): the UI root; holds the virtual screen size (NGUI's defaults 1280 x 720).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}
