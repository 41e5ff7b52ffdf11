/*
 * Shows a battle report as a table of text cells in a reused grid with m_Column columns. Show
 * re-parents the popup under the UI root, and UpdateBattleReportInfo rebuilds every cell. It
 * writes a summary of battle time and per-team DPS, then for each character a header row, one row
 * per ActionReport and a row for damage received. Rows are built by appending cells in sequence
 * and padding with TGNextLine, so each row's cells must fit within m_Column to stay aligned.
 */
using UnityEngine;

public class BattleReport2PopupUI : PopupUI
{
	protected GameObject mTextScrollViewGObj;
	protected UIReuseGrid mTextGrid;

	public void ClickCloseButton()
	{
		GameManager.Instance.HideBattleReport2Popup();
	}

	private void TGAddText(string Text, Color oColor)
	{
		TextItemCellData wData = new TextItemCellData();
		wData.mText = Text;
		wData.mColor = oColor;
		mTextGrid.AddItem(wData, false);
	}
	private void TGNextLine()
	{
		// Pads with blank cells up to the next multiple of m_Column. With 13 columns and 15 cells,
		// 11 blanks bring the count to 26. At a row start it adds a whole blank row, which the
		// doubled calls use as spacing.
		int iBlankCount = mTextGrid.m_Column - (mTextGrid.CellDataCount % mTextGrid.m_Column);
		for(int i = 0;i < iBlankCount;i++)
		{
			TGAddText(string.Empty, Color.white);
		}
	}

	private void UpdateBattleReportInfo(BattleReportInfo oBattleReportInfo)
	{
		mTextGrid.ClearItem(false);
		
		TGAddText("Time", Color.yellow);	TGAddText(string.Format("{0:F2}", oBattleReportInfo.mfBattleTime), Color.yellow);	TGNextLine();
		TGAddText("T01 DPS", Color.yellow);	TGAddText(string.Format("{0:F2}", oBattleReportInfo.GetTeamDPS(CharBattleReport.TeamType.Team01)), Color.yellow);	TGNextLine();
		TGAddText("T02 DPS", Color.yellow);	TGAddText(string.Format("{0:F2}", oBattleReportInfo.GetTeamDPS(CharBattleReport.TeamType.Team02)), Color.yellow);	TGNextLine();
		TGNextLine();

		foreach(CharBattleReport CBR in oBattleReportInfo.mCharBattleReportList)
		{
			TGAddText(CBR.mName, Color.green);	TGAddText("Tot Dam", Color.yellow);	TGAddText("Min Dam", Color.yellow);	TGAddText("Max Dam", Color.yellow);	TGAddText("Tot Heal", Color.yellow);	TGAddText("Min Heal", Color.yellow);	TGAddText("Max Heal", Color.yellow);	TGAddText("Hit Cnt", Color.yellow);	TGAddText("Hit Rate", Color.yellow);	TGAddText("Critical", Color.yellow);	TGAddText("Dodge", Color.yellow);	TGAddText("DPS", Color.yellow);	TGAddText("HPS", Color.yellow);	TGNextLine();
			foreach(ActionReport AR in CBR.mActionReportList)
			{
				TGAddText(AR.mName, Color.yellow);
				// A min or max of -1 means no value was recorded. It is shown as 0, and the report
				// object itself is overwritten.
				TGAddText(AR.miTotalDamage.ToString(), Color.white);	if(AR.miMinDamage == -1)	AR.miMinDamage = 0;	TGAddText(AR.miMinDamage.ToString(), Color.white);	if(AR.miMaxDamage == -1)	AR.miMaxDamage = 0;	TGAddText(AR.miMaxDamage.ToString(), Color.white);
				TGAddText(AR.miTotalHeal.ToString(), Color.white);		if(AR.miMinHeal == -1)	AR.miMinHeal = 0;	TGAddText(AR.miMinHeal.ToString(), Color.white);	if(AR.miMaxHeal == -1)		AR.miMaxHeal = 0;	TGAddText(AR.miMaxHeal.ToString(), Color.white);
				TGAddText(AR.miHitCount.ToString(), Color.white);
				// Hit rate is (hits − dodges) / hits, so 10 hits with 2 dodges shows 0.80; 0 hits
				// shows 0.
				TGAddText(string.Format("{0:F2}", (AR.miHitCount == 0 ? 0f : (AR.miHitCount - AR.miDodgeCount) / ((float)AR.miHitCount))), Color.white);
				// Shows the count, then its share of hits in brackets, e.g. 3 criticals in 12 hits
				// gives "3(0.25)".
				TGAddText(string.Format("{0}({1:F2})", AR.miCriticalCount, (AR.miHitCount == 0 ? 0f : (float)AR.miCriticalCount / (float)AR.miHitCount)), Color.white);
				TGAddText(string.Format("{0}({1:F2})", AR.miDodgeCount, (AR.miHitCount == 0 ? 0f : (float)AR.miDodgeCount / (float)AR.miHitCount)), Color.white);
				// Per-second rates use the whole battle time, not each action's active time.
				TGAddText(string.Format("{0:F2}", AR.miTotalDamage / oBattleReportInfo.mfBattleTime), Color.white);
				TGAddText(string.Format("{0:F2}", AR.miTotalHeal / oBattleReportInfo.mfBattleTime), Color.white);
				TGNextLine();
			}

			// The received-damage header starts with a blank cell so its columns sit under the
			// action columns rather than the name column.
			TGAddText(string.Empty, Color.yellow);	TGAddText("Tot Dam", Color.yellow);	TGAddText("Min Dam", Color.yellow);	TGAddText("Max Dam", Color.yellow);	TGAddText("Def Dam",Color.yellow);	TGAddText("Hit Cnt", Color.yellow);	TGAddText("Hit Rate", Color.yellow);	TGAddText("Dodge", Color.yellow);	TGNextLine();
			TGAddText(string.Empty, Color.white);
			ActionReport RAR = CBR.mReceiveActionReport;
			TGAddText(RAR.miTotalDamage.ToString(), Color.white);	if(RAR.miMinDamage == -1)	RAR.miMinDamage = 0;	TGAddText(RAR.miMinDamage.ToString(), Color.white);	if(RAR.miMaxDamage == -1)	RAR.miMaxDamage = 0;	TGAddText(RAR.miMaxDamage.ToString(), Color.white);	TGAddText(RAR.miTotalDefenceDamage.ToString(), Color.white);	TGAddText(RAR.miHitCount.ToString(), Color.white);	TGAddText(string.Format("{0:F2}", (RAR.miHitCount == 0 ? 0f : (RAR.miHitCount - RAR.miDodgeCount) / ((float)RAR.miHitCount))), Color.white);	TGAddText(string.Format("{0}({1:F2})", RAR.miDodgeCount, (RAR.miHitCount == 0 ? 0f : (float)RAR.miDodgeCount / (float)RAR.miHitCount)), Color.white);	TGNextLine();
			TGNextLine();
		}

		mTextGrid.UpdateAllCellData();
	}

	public void Show(BattleReportInfo oBattleReportInfo)
	{
		this.transform.parent = GameObject.Find("/UI Root").transform;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
		
		UpdateBattleReportInfo(oBattleReportInfo);
	}

	void Awake()
	{
		mTextScrollViewGObj = transform.FindChild("TextList/ScrollView").gameObject;
		mTextGrid = mTextScrollViewGObj.transform.FindChild("Grid").GetComponent<UIReuseGrid>();
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The back key closes this popup through the same path as the close button.
		if(GameManager.Instance.GetBackKeyDown(gameObject) == true)
		{
			ClickCloseButton();
		}
	}
}
