/*
 * Carries one join request, its popup and its list index to a GuildAskUserItemUI cell.
 */
using UnityEngine;

public class GuildAskUserItemCellData : IReuseCellData
{
	private int _mIndex;
	public GuildAskUserData mGuildAskUserData;
	public GuildManagePopupUI mGuildManagePopupUI;
	public int miIndex;

	public int Index
	{
		get { return _mIndex; }
		set { _mIndex = value; }
	}
}
