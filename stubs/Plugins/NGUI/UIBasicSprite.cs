// Stand-in for NGUI (UIBasicSprite): the base of sprites and textures; holds the fill amount (0 to 1).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
