// Stand-in for NGUI (UIButton): whether the button takes clicks, and its normal sprite (set on the object's UISprite).
public class UIButton : UIButtonColor
{
    private string mNormalSprite;

    /// <summary>A disabled button gets no clicks (UIButtonMessage sends nothing).</summary>
    public bool isEnabled = true;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }
}
