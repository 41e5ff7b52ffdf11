// Stand-in for NGUI's UISprite: a widget showing an atlas sprite, kept by name.
public class UISprite : UIBasicSprite
{
	string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
