// Stand-in for NGUI (UISprite): a sprite widget; holds the name of the atlas sprite it shows.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
