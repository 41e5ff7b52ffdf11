// Stand-in for NGUI's UILabel: a widget holding its text (never null, as in NGUI) and font size.
public class UILabel : UIWidget
{
	string mText = "";
	int miFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return miFontSize; }
		set { miFontSize = value; }
	}
}
