// Stand-in for NGUI (UIRoot): the UI root; holds the virtual screen size (NGUI's defaults 1280 x 720) and, as NGUI's does,
// scales itself by 2 / manualHeight, so that a local unit under it is a virtual pixel of the UI camera (orthographic size 1).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    private void Start()
    {
        Update();
    }

    private void Update()
    {
        float size = 2f / manualHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}
