using UnityEngine;

/// <summary>
/// One row of the guild list (GuildPopupUI): icon, level, name, country, members, join type and level; the join
/// button asks GuildPopupUI.GuildJoin for this row, and is hidden for a closed guild.
/// </summary>
public class GuildItemUI : UIReuseScrollViewCell
{
	public GuildData mGuildData;
	public GuildPopupUI mGuildPopupUI;
	public int miIndex;

	public void ClickJoinButton()
	{
		mGuildPopupUI.GuildJoin(miIndex);
	}

	public void UpdateGuildItem(GuildData oGuildData)
	{
		gameObject.UITexture("GuildIconFrame/Icon", "UI/Sprite/Unit_Photo/" + oGuildData.mIconName);
		gameObject.UILabel("LevelLabel", "Lv. " + GameManager.Instance.mLevelTable.GetGuildLevel(oGuildData.miExp));
		gameObject.UILabel("NameLabel", oGuildData.mName);
		gameObject.UITexture("CountryIcon", "UI/Sprite/Country_Icon/" + GameManager.Instance.mCountryTable.GetContryCode(oGuildData.mCountryCode));
		gameObject.UILabel("MemberCountLabel", oGuildData.miMemberCount + "/" + GameManager.Instance.mServerValue.miGuildMaxMemberCount);
		gameObject.UILabel("JoinTypeLabel", oGuildData.GetJointTypeStr());
		gameObject.UILabel("JoinLevelLabel", "Lv. " + oGuildData.miJoinLevel);
		gameObject.UILabel("IntroLabel", oGuildData.mIntroduction);
		gameObject.SetActive("JoinButton", oGuildData.meJoinType != GuildData.JoinType.Close);
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		GuildItemCellData oGuildItemCellData = (GuildItemCellData)CellData;
		mGuildData = oGuildItemCellData.mGuildData;
		mGuildPopupUI = oGuildItemCellData.mGuildPopupUI;
		miIndex = oGuildItemCellData.miIndex;
		UpdateGuildItem(mGuildData);
	}
}
