// Stand-in for NGUI (UIPanel): holds the panel's draw depth.
public class UIPanel : UIRect
{
    public int depth;
}
