/*
 * Carries one guild, the guild popup and its list index to a GuildItemUI cell.
 */
using UnityEngine;

public class GuildItemCellData : IReuseCellData {
	private int _mIndex;
	public GuildData mGuildData;
	public GuildPopupUI mGuildPopupUI;
	public int miIndex;

	public int Index {
		get { return _mIndex; }
		set { _mIndex = value; }
	}
}
