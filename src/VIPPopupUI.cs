/*
 * VIP popup. The top shows the current grade's sprite and the cubic progress toward the next
 * grade. The lower panel pages through VIP table rows with the left and right buttons. Show starts
 * the pager at the current grade, or at row 1 when the grade is 0. UpdateVIPData redraws the
 * reward icons and builds the bonus text, adding each line only when its value is above zero.
 * Paging is clamped to rows 1 through count minus 1, so the buttons never show row 0.
 */
using UnityEngine;

public class VIPPopupUI : PopupUI
{
	/// <summary>
	/// Row index into mVIPTable; Show sets it from the shown row's miGrade, so grade and row index
	/// are used as the same number.
	/// </summary>
	int miCurVIPInfoIndex;

	public void ClickCloseButton()
	{
		GameManager.Instance.HideVIPPopup();
	}

	public void ClickLeftButton()
	{
		miCurVIPInfoIndex--;

		// Clamped at 1, so paging left never reaches row 0.
		if( miCurVIPInfoIndex < 1 )
			miCurVIPInfoIndex = 1;

		VIPData tVIPData = GameManager.Instance.mVIPTable.Get(miCurVIPInfoIndex);
		UpdateVIPData( tVIPData );
	}

	public void ClickRightButton()
	{
		miCurVIPInfoIndex++;

		// Clamped at the last row; with 8 rows the highest index is 7.
		if( miCurVIPInfoIndex > (GameManager.Instance.mVIPTable.GetCount()-1) )
			miCurVIPInfoIndex = GameManager.Instance.mVIPTable.GetCount()-1;

		VIPData tVIPData = GameManager.Instance.mVIPTable.Get(miCurVIPInfoIndex);
		UpdateVIPData( tVIPData );
	}

	void UpdateVIPData(VIPData oVIPData)
	{
		GameObject tVIPInfo = transform.FindChild("VIPInfo").gameObject;
		Macro.UISprite(tVIPInfo, "VIPSprite", "Vip_"+oVIPData.miGrade, true);

		GameObject tItemList = tVIPInfo.transform.FindChild("ItemList").gameObject;
		for( int i = 0; i < oVIPData.miaRewardItemCode.Length; ++i )
		{
			// Reward slot i uses the i-th child of ItemList, so ItemList needs at least as many
			// children as there are reward slots. A code of 0 or less hides that slot.
			GameObject tItem = tItemList.transform.GetChild(i).gameObject;
			if( oVIPData.miaRewardItemCode[i] > 0 )
			{
				tItem.SetActive( true );
				Item tItem2 = new Item(oVIPData.miaRewardItemCode[i], -1, oVIPData.miaRewardItemCount[i]);
				GameManager.Instance.SetItemIcon(tItem, tItem2);
			}
			else
			{
				tItem.SetActive( false );
			}
		}

		UIScrollView vScrollView = tVIPInfo.transform.FindChild("InfoPanel/ScrollView").GetComponent<UIScrollView>();
		UILabel tInfoLabel = vScrollView.transform.FindChild("InfoLabel").GetComponent<UILabel>();
		// The [00aaff] and [-] tags open and close a color in NGUI label markup. The first line
		// holds the row's cubic threshold, and the second holds its purchase bonus percent.
		tInfoLabel.text = "[00aaff]"+oVIPData.miCubic+LM.GetDic("큐빅")+"[-]\n";
		tInfoLabel.text += LM.GetDic("큐빅 구매시 추가 보너스")+" "+oVIPData.miCubicBonus+" %";
		
		// The lines from here on are optional and appear only when their value is positive. Count
		// bonuses end with a unit word, and the shop and box flags add only a title.
		if( oVIPData.miArenaCoinBonus > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("아레나 코인 추가 보너스")+" "+oVIPData.miArenaCoinBonus+" %";
		if( oVIPData.miExpeditionCoinBonus > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("원정대 코인 추가 보너스")+" "+oVIPData.miExpeditionCoinBonus+" %";
		if( oVIPData.miExpeditionGoldBonus > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("원정대 골드 추가 보너스")+" "+oVIPData.miExpeditionGoldBonus+" %";
		if( oVIPData.miGuildCoinBonus > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("길드 코인 추가 보너스")+" "+oVIPData.miGuildCoinBonus+" %";

		if( oVIPData.miFieldPointRechargeCount > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("일일 필드 포인트 구매 기회")+" "+oVIPData.miFieldPointRechargeCount+" "+LM.GetDic("회");
		if( oVIPData.miCampaignHardStageRechargeCount > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("일일 캠페인 하드 스테이지 초기화")+" "+oVIPData.miCampaignHardStageRechargeCount+" "+LM.GetDic("회");
		if( oVIPData.miArenaPointRechargeCount > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("일일 아레나 포인트 구매 기회")+" "+oVIPData.miArenaPointRechargeCount+" "+LM.GetDic("회");
		if( oVIPData.miExpeditionPointRestartMax > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("일일 원정대 추가 기회")+" "+oVIPData.miExpeditionPointRestartMax+" "+LM.GetDic("회");

		if( oVIPData.miGoblinShopOpen > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("고블린 상점 오픈");
		if( oVIPData.miHiddenShopOpen > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("히든 상점 오픈");
		if( oVIPData.miMagicTreasureBox > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("마법 보물 상자 오픈");

		if( oVIPData.miGuildRaidHeroCount > 0 )
			tInfoLabel.text += "\n"+LM.GetDic("길드 레이드 최대 참여 영웅 수")+" "+oVIPData.miGuildRaidHeroCount;

		// Rebuilding the text changes its length, so the scroll view goes back to its starting
		// position.
		vScrollView.ResetPosition();
	}

	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale	= Vector3.one;

		VIPData tVIPData = GameManager.Instance.GetCurVIPData();

		GameObject tCurVIP = transform.FindChild("CurVIP").gameObject;
		if( tVIPData.miGrade > 0 )
		{
			Macro.SetActive( tCurVIP, "VIPBackSprite/VIPSprite", true );
			Macro.UISprite( tCurVIP, "VIPBackSprite/VIPSprite", "Vip_"+tVIPData.miGrade, true );	
		}
		else
		{
			Macro.SetActive( tCurVIP, "VIPBackSprite/VIPSprite", false );
		}

		int iCurCubic;
		int iCurMaxCubic;
		GameManager.Instance.GetCurVIPCubic( out iCurCubic, out iCurMaxCubic );
		// When GetCurVIPCubic finds no range, as at the top grade, it leaves both values at 0. The
		// ratio then skips the division and shows a full gauge.
		Macro.UIProgressBar( tCurVIP, "VIPCubicGauge", iCurMaxCubic > 0 ? (float)iCurCubic/(float)iCurMaxCubic : 1f );
		Macro.UILabel( tCurVIP, "VIPCubicGauge/TextLabel", iCurCubic+"/"+iCurMaxCubic );
		// Cubic still needed for the next grade; 40 of 100 shows C60.
		Macro.UILabel( tCurVIP, "NextCubicLabel/CubicLabel", "C"+(iCurMaxCubic-iCurCubic) );

		if( tVIPData.miGrade == 0 )
		{
			// A grade 0 user sees row 1, the first grade the pager can reach.
			tVIPData = GameManager.Instance.mVIPTable.Get(1);
		}
		miCurVIPInfoIndex = tVIPData.miGrade;
		UpdateVIPData( tVIPData );
	}

	void Start ()
	{	
	}

	void Update ()
	{
		if (GameManager.Instance.GetBackKeyDown(this.gameObject))
		{
			ClickCloseButton();
		}
	}
}
