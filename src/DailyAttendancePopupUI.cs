using UnityEngine;

/// <summary>
/// Shows the daily attendance reward list and claims the current day's reward through the server.
/// Show attaches the popup under the UI root, hides its main panel and requests the list; the
/// response callback rebuilds the grid and reveals the panel. A cell tap reaches
/// GetDailyAttendance, which sends a claim only for the index equal to
/// GameManager.miDailyAttendanceCount while mbDailyAttendance is set. The claim callback pays the
/// reward, advances the count and rebuilds the list.
/// </summary>
public class DailyAttendancePopupUI : PopupUI
{
	private GameObject mMainGObj = null;

	private UIReuseGrid mDailyAttendanceGrid = null;
	
	void Awake()
	{
		mMainGObj = transform.FindChild("Main").gameObject;

		mDailyAttendanceGrid = mMainGObj.transform.FindChild("DailyAttendanceItemList/ScrollView/Grid").GetComponent<UIReuseGrid>();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideDailyAttendancePopup();
	}

	void EndDailyAttendanceReward()
	{
		// 보상금 지급.
		DailyAttendanceData oDailyAttendanceData = GameManager.Instance.mDailyAttendanceTable.Get(GameManager.Instance.miDailyAttendanceCount);
		// The reward is read at the current count before the count is incremented below. Swapping
		// those steps would pay the following day's row.
		RewardData oRewardData = new RewardData();
		// Uses the same priority as the cell icon: cubic, then gold, then item. A row with none of
		// them sends a RewardData with no fields set here.
		if(oDailyAttendanceData.miCubic > 0)
		{
			oRewardData.meRewardType = RewardType.Cubic;
			oRewardData.miValue = oDailyAttendanceData.miCubic;
		}
		else if(oDailyAttendanceData.miGold > 0)
		{
			oRewardData.meRewardType = RewardType.Gold;
			oRewardData.miValue = oDailyAttendanceData.miGold;
		}
		else if(oDailyAttendanceData.miItemCode > 0)
		{
			oRewardData.meRewardType = RewardType.Item;
			oRewardData.miItemCode = oDailyAttendanceData.miItemCode;
			oRewardData.miValue = oDailyAttendanceData.miItemCount;
		}
		GameManager.Instance.AddReward(oRewardData);

		// 출석보사팝업 띄우기.
		GameManager.Instance.ShowRewardPopup(LM.GetDic("출석 보상"), oRewardData);

		// 출석보상 인덱스 증가.
		GameManager.Instance.miDailyAttendanceCount++;

		// Clearing the flag turns off both the cell highlight and the GetDailyAttendance gate
		// until the flag is set again.
		GameManager.Instance.mbDailyAttendance = false;
		UpdateDailyAttendanceList(); // 갱신.
	}

	public void GetDailyAttendance(int iIndex)
	{
		if(GameManager.Instance.mbDailyAttendance && iIndex == GameManager.Instance.miDailyAttendanceCount)
		{
			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DAILYATTENDANCE_REWARD, null);
			GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DAILYATTENDANCE_REWARD, new WaitingPacketData.EndCallback(EndDailyAttendanceReward));
		}
	}

	void UpdateDailyAttendanceList()
	{
		// The grid is rebuilt from scratch each time, so claim marks always reflect the current
		// count.
		mDailyAttendanceGrid.ClearItem(false);
		for(int i = 0; i < GameManager.Instance.mDailyAttendanceTable.GetCount(); ++i)
		{
			DailyAttendanceData oDailyAttendanceData = GameManager.Instance.mDailyAttendanceTable.Get(i);

			DailyAttendanceItemCellData oDailyAttendanceItemCellData = new DailyAttendanceItemCellData();
			oDailyAttendanceItemCellData.mDailyAttendancePopupUI = this;
			oDailyAttendanceItemCellData.mDailyAttendanceData = oDailyAttendanceData;
			oDailyAttendanceItemCellData.miIndex = i;

			// Rows below the count are marked as claimed. For example, a count of 3 marks rows 0,
			// 1 and 2.
			if(i < GameManager.Instance.miDailyAttendanceCount)
			{
				oDailyAttendanceItemCellData.mbGet = true;
			}
			else
			{
				oDailyAttendanceItemCellData.mbGet = false;
			}

			mDailyAttendanceGrid.AddItem(oDailyAttendanceItemCellData, false);
		}
		mDailyAttendanceGrid.UpdateAllCellData();
	}

	void EndReceiveDailyAttendanceList()
	{
		// 출석리스트 갱신.
		UpdateDailyAttendanceList();
		mMainGObj.SetActive(true);
	}

	void ReceiveDailyAttendanceList()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DAILYATTENDANCE_LIST, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DAILYATTENDANCE_LIST, new WaitingPacketData.EndCallback(EndReceiveDailyAttendanceList));
	}

	public void Show()
	{
		// Requires an object at "/UI Root"; the popup is re-parented under it at the origin with
		// unit scale.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		ReceiveDailyAttendanceList();
		// The panel stays hidden until EndReceiveDailyAttendanceList shows it.
		mMainGObj.SetActive(false);
	}
}
