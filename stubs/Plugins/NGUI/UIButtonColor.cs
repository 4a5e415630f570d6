// Stand-in for NGUI (UIButtonColor): the base of UIButton.
public class UIButtonColor : UIWidgetContainer
{
}
