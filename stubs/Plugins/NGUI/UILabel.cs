// Stand-in for NGUI (UILabel): a text widget; holds its text.
public class UILabel : UIWidget
{
    public string text = "";
}
