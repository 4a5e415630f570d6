// Stand-in for NGUI (UITexture): a texture widget; holds the texture it shows.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
