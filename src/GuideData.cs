/*
 * One guide step: when its condition holds for the player, HelpUI points at the TipUI named
 * mTipName on the screen given by meUIType and shows mMsg. Done once mission "Guide_"+mName is set.
 */
public class GuideData
{
	public enum UIType
	{
		None		= 0,
		HeroItem	= 1,
		HeroManage	= 2,
		SysMenu		= 3,
		GameMenu	= 4,
	}

	public enum VisibleType
	{
		None		= 0,
		Auto		= 1,	// the tip stays hidden until the guide has been shown
	}

	public string		mName;
	public string		mTipName;
	public VisibleType	meVisibleType;
	public UIType		meUIType;
	public int			miUserLevel;
	public int			miClearFieldLevel;
	public string		mCondition;
	public string		mMsg;
}
