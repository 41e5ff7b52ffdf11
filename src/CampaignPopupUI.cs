/*
 * Drives the campaign popup. Show stores the cleared field levels and starting difficulty, picks
 * the stage table through UpdateDifficult, then requests the hard-stage info list and keeps the
 * main panel hidden until the waiting popup's callback, EndReceiveHardStageInfoList, builds the
 * zone list and selects a zone. Selecting a zone rebuilds the stage grid from the current table,
 * and UpdateStageItem draws each stage row from the shared campaign point total and the per-stage
 * hard counters. Battle and recharge clicks deduct points or cubics locally, redraw the rows, then
 * queue a packet and wait for the reply. Zone scroll offset, zone index and difficulty persist in
 * PlayerPrefs between openings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignPopupUI : PopupUI {
	/// <summary>
	/// The values are cast to byte for battle packets and to int for PlayerPrefs, so the explicit
	/// numbers 1 and 2 are what gets sent and stored.
	/// </summary>
	public enum Difficult {
		Normal=1,Hard=2
	};

	/// <summary>
	/// A hard stage allows at most this many battles before a recharge; miHardBattleCount counts up
	/// toward it, and the rows show the remainder.
	/// </summary>
	private const int MAX_HARD_BATTLE_COUNT=3;
	public GameObject mMainGObj;
	private UIScrollView mZoneScrollView;
	private UIGrid mZoneGrid;
	private UIScrollView mStageScrollView;
	private UIGrid mStageGrid;
	/// <summary>
	/// Each battle subtracts the stage's miFieldCost from this total, and the rows compare it
	/// against costs to work out affordable battle counts.
	/// </summary>
	public int miCampaignPoint;
	private Difficult meDifficult;
	private int miClearNormalFieldLevel;
	private int miClearHardFieldLevel;
	/// <summary>
	/// Cleared field level of whichever difficulty is active, copied from one of the two fields
	/// above by UpdateDifficult.
	/// </summary>
	private int miClearFieldLevel;
	/// <summary>
	/// Stage to highlight and scroll to when the popup opens; null means the saved zone and scroll
	/// offset are restored instead.
	/// </summary>
	StageData mStartStageData;
	/// <summary>
	/// Difficulty the start stage belongs to; the highlight applies only while meDifficult matches
	/// it.
	/// </summary>
	Difficult meStartStageDifficult;
	private StageTable mCurStageTable;
	/// <summary>
	/// One StageData per zone; its indices match the zone grid children and the miIndex given to
	/// each ZoneItemUI.
	/// </summary>
	private List<StageData> mZoneStageDataList;
	/// <summary>
	/// Stages of the selected zone; index i matches child i of the stage grid and the miIndex given
	/// to each StageItemUI.
	/// </summary>
	private List<StageData> mStageDataList;

	/// <summary>
	/// The key is per difficulty, taken from the enum name, so Hard writes to
	/// "Campaign.LastViewStage.Hard".
	/// </summary>
	public static void SetLastViewStage(Difficult eDifficult,int iStage) {
		PlayerPrefs.SetInt("Campaign.LastViewStage."+eDifficult.ToString(),iStage);
	}
	public static int GetLastViewStage(Difficult eDifficult) {
		return PlayerPrefs.GetInt("Campaign.LastViewStage."+eDifficult.ToString(),0);
	}

	/// <summary>
	/// Saves the zone list scroll offset and the difficulty so that the next Show without a start
	/// stage can restore them.
	/// </summary>
	public void ClickCloseButton() {
		GameManager.Instance.HideCampaignPopup();
		PlayerPrefs.SetFloat("Campaign.ZoneListScrollPos",mZoneScrollView.transform.localPosition.y);
		PlayerPrefs.SetInt("Campaign.CurDifficult",(int)meDifficult);
	}
	/// <summary>
	/// Must run before UpdateZoneList or SelectZone, because both read mCurStageTable and
	/// miClearFieldLevel. It also records the highest cleared stage of this difficulty as the last
	/// viewed stage.
	/// </summary>
	private void UpdateDifficult() {
		if(meDifficult==Difficult.Normal) {
			miClearFieldLevel=miClearNormalFieldLevel;
			mCurStageTable=GameManager.Instance.mStageTable;
		}
		else {
			miClearFieldLevel=miClearHardFieldLevel;
			mCurStageTable=GameManager.Instance.mHardStageTable;
		}

		int iStage=mCurStageTable.GetClearStageLevel(miClearFieldLevel);
		SetLastViewStage(meDifficult,iStage);
	}
	/// <summary>
	/// The saved zone index key is shared by both difficulties, so switching tabs selects the same
	/// zone position in the other table.
	/// </summary>
	public void ClickNormalTabButton() {
		meDifficult=Difficult.Normal;
		UpdateDifficult();
		UpdateZoneList();
		int iIndex=PlayerPrefs.GetInt("Campaign.CurZoneIndex",0);
		SelectZone(iIndex);
	}
	public void ClickHardTabButton() {
		meDifficult=Difficult.Hard;
		UpdateDifficult();
		UpdateZoneList();
		int iIndex=PlayerPrefs.GetInt("Campaign.CurZoneIndex",0);
		SelectZone(iIndex);
	}

	/// <summary>
	/// Callback for the battle reply; opens the result popup for the difficulty in effect.
	/// </summary>
	private void EndBattleStage() {
		GameManager.Instance.ShowStageResultPopup(meDifficult);
	}
	/// <summary>
	/// Runs a single battle for row iIndex. It does nothing if points are short or, on hard, if the
	/// stage counter is already at the cap. Points and the hard counter change locally before the
	/// packet is sent, so the rows redraw at once with the new values.
	/// </summary>
	public void BattleStage(int iIndex) {
		StageData oStageData=mStageDataList[iIndex];
		int iFieldCost=oStageData.miFieldCost;
		if(miCampaignPoint>=iFieldCost) {
			
			if(meDifficult==Difficult.Hard) {
				if(oStageData.miHardBattleCount==MAX_HARD_BATTLE_COUNT) {
					return;
				}

				oStageData.miHardBattleCount++;
			}
			
			miCampaignPoint-=iFieldCost;
			UpdateCampaingPoint();
			UpdateStageItemList();

			// The last packet argument is the battle count, which is 1 here.
			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_CAMPAIGN_BATTLE,
                                        new SendCampaignBattle((short)oStageData.miStageLevel,(byte)meDifficult,1));
			GameManager.Instance.ShowWaitingPopup("Waiting...",PacketType.PT_G_TCP_CAMPAIGN_BATTLE,EndBattleStage);
		}
	}

	/// <summary>
	/// Runs several battles in one request. Normal allows as many as the points afford, up to 10;
	/// hard is limited by the cap, the remaining count and the points. Example: 25 points, cost 5
	/// and a hard count of 1 give min(5,3)=3, then min(3,2)=2 battles, so 10 points are spent and
	/// the count becomes 3.
	/// </summary>
	public void MultiBattleStage(int iIndex) {
		StageData oStageData=mStageDataList[iIndex];
		int iFieldCost=oStageData.miFieldCost;
		int iCampaignPoint=miCampaignPoint;
		if(iCampaignPoint>=iFieldCost) {
			int iBattleCount=0;
			if(meDifficult==Difficult.Normal) {
				iBattleCount=Mathf.Min(iCampaignPoint/iFieldCost,10);
			}
			else if(meDifficult==Difficult.Hard) {
				if(oStageData.miHardBattleCount==MAX_HARD_BATTLE_COUNT) {
					return;
				}

				iBattleCount=Mathf.Min(iCampaignPoint/iFieldCost,MAX_HARD_BATTLE_COUNT);
				
				iBattleCount=Mathf.Min(iBattleCount,(MAX_HARD_BATTLE_COUNT-oStageData.miHardBattleCount));
				
				oStageData.miHardBattleCount+=iBattleCount;
			}
			
			miCampaignPoint-=iFieldCost*iBattleCount;
			UpdateCampaingPoint();
			UpdateStageItemList();

			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_CAMPAIGN_BATTLE,
										new SendCampaignBattle((short)oStageData.miStageLevel,(byte)meDifficult,(short)iBattleCount));
			GameManager.Instance.ShowWaitingPopup("Waiting...",PacketType.PT_G_TCP_CAMPAIGN_BATTLE,EndBattleStage);
		}
	}
	/// <summary>
	/// Resets a hard stage's counter to 0 by paying cubics, and acts only on the hard tab. The VIP
	/// data limits how many recharges a stage may have. The price comes from the recharge table
	/// indexed by the recharges already made, so the first recharge uses entry 0.
	/// </summary>
	public void RechargeHardStageCount(int iIndex) {
		if(meDifficult==Difficult.Hard) {
			StageData oStageData=mStageDataList[iIndex];
			VIPData oVIPData=GameManager.Instance.GetCurVIPData();
			if(oStageData.miHardRechargeCount<oVIPData.miCampaignHardStageRechargeCount) {
				PointRechargeData oPointRechargeData=GameManager.Instance.mPointRechargeTable.Get(oStageData.miHardRechargeCount);
				if(GameManager.Instance.UseCubic(oPointRechargeData.miCampaignHardStageCubic)) {
					oStageData.miHardBattleCount=0;
					oStageData.miHardRechargeCount++;
					// Finds the row as child miStageLevel2-1, which relies on rows being in
					// miStageLevel2 order starting at 1; only that row is redrawn.
					GameObject oStageItemGObj=mStageGrid.transform.GetChild(oStageData.miStageLevel2-1).gameObject;
					UpdateStageItem(oStageItemGObj,oStageData);

					NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_POINT_RECHARGE,
						                        new SendPointRecharge(1,(short)oStageData.miStageLevel));
					GameManager.Instance.ShowWaitingPopup("Waiting...",PacketType.PT_G_TCP_POINT_RECHARGE,null);
				}
				else {
					// UseCubic returned false, so the cubic purchase prompt is offered instead.
					GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel,LM.INSUFFICIENCY_CUBIC,GameManager.Instance.BuyCubicCallback,null);
				}
			}
			else {
				// #1 in the message is replaced by the stage's current recharge count.
				string strMsg=LM.GetMsg(LM.CAMPAIGN_CANNOT_RECHARGE_HARDSTAGEPOINT_VIP);
				strMsg=strMsg.Replace("#1",oStageData.miHardRechargeCount.ToString());
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OK,strMsg,null,null);
			}
		}
	}

	private void UpdateCampaingPoint() {
		Macro.UILabel(mMainGObj,"CampaignPoint/CampaignPointLabel",miCampaignPoint.ToString());
	}
	/// <summary>
	/// Redraws one stage row from oStageData and the current point total: labels, recharge button,
	/// remaining count, drop icons, button tint and cost. It is called when a row is created, after
	/// battles and after a recharge, so it sets every part that can change.
	/// </summary>
	private void UpdateStageItem(GameObject StageItemGObj,StageData oStageData) {
		Macro.UILabel(StageItemGObj,"NameLabel",oStageData.miZoneLevel+"-"+oStageData.miStageLevel2);
		
		Macro.UILabel(StageItemGObj,"RechargeCountButton/TextLabel",LM.GetDic("충전"));
		GameObject oRechargeCountButtonGObj=StageItemGObj.transform.FindChild("RechargeCountButton").gameObject;
		UILabel oCountLabel=StageItemGObj.transform.FindChild("CountLabel").GetComponent<UILabel>();
		Macro.UILabel(StageItemGObj,"BattleButton/TextLabel",LM.GetDic("전투"));
		GameObject oItemListGObj=StageItemGObj.transform.FindChild("ItemList").gameObject;

		int iDropItemIndex=0;
		int iFieldCost=0;
		int iBattleCount=0;
		if(meDifficult==Difficult.Normal) {
			oRechargeCountButtonGObj.SetActive(false);
			oCountLabel.gameObject.SetActive(false);

			iFieldCost=oStageData.miFieldCost;
			// The multi-battle label shows how many normal battles the points afford, up to 10;
			// for example, 23 points at cost 5 shows 4.
			iBattleCount=Mathf.Min(miCampaignPoint/iFieldCost,10);
			Macro.UILabel(StageItemGObj,"MultiBattleButton/TextLabel",LM.GetDic("전투")+" "+iBattleCount);
		}
		else if(meDifficult==Difficult.Hard) {
			// The recharge button appears only once the hard counter is used up, and it shows the
			// cubic price of the next recharge.
			if(oStageData.miHardBattleCount==MAX_HARD_BATTLE_COUNT) {
				oRechargeCountButtonGObj.SetActive(true);
				PointRechargeData oPointRechargeData=GameManager.Instance.mPointRechargeTable.Get(oStageData.miHardRechargeCount);
				Macro.UILabel(StageItemGObj,"RechargeCountButton/CubicLabel","C"+oPointRechargeData.miCampaignHardStageCubic);
			}
			else {
				oRechargeCountButtonGObj.SetActive(false);
			}
			oCountLabel.gameObject.SetActive(true);

			iFieldCost=oStageData.miFieldCost;
			// Applies the same limits as MultiBattleStage. For example, 2 battles used leaves 1,
			// so the label reads "1/3" and the button offers at most 1 battle.
			iBattleCount=Mathf.Min(miCampaignPoint/iFieldCost,MAX_HARD_BATTLE_COUNT);
			int iRestBattleCount=MAX_HARD_BATTLE_COUNT-oStageData.miHardBattleCount;
			iBattleCount=Mathf.Min(iBattleCount,iRestBattleCount);
			oCountLabel.text=iRestBattleCount+"/"+MAX_HARD_BATTLE_COUNT;
			Macro.UILabel(StageItemGObj,"MultiBattleButton/TextLabel",LM.GetDic("전투")+" "+iBattleCount);

			// Hard stages show a hearts drop first, so the drop item slots fill after it;
			// iDropItemIndex tracks the next free ItemList child.
			if(oStageData.miDropHearts>0) {
				GameObject oItemGObj=oItemListGObj.transform.GetChild(iDropItemIndex).gameObject;
				Item oHearts=new Item(oStageData.miDropHearts,-1,1);
				GameManager.Instance.SetItemIcon(oItemGObj,oHearts);
				ItemUI oItemUI=oItemGObj.GetComponent<ItemUI>();
				oItemUI.mItem=oHearts;
				oItemUI.miIndex=0;
				oItemUI.mdeEquipCallback=null;
				oItemUI.meItemPopupType=ItemPopupType.Info;
				iDropItemIndex++;
			}
		}
		// Only positive entries get a slot; miIndex keeps the position in miaDropItem even when
		// earlier entries are skipped.
		for(int i=0;i<oStageData.miaDropItem.Length;i++) {
			if(oStageData.miaDropItem[i]>0) {
				GameObject oItemGObj=oItemListGObj.transform.GetChild(iDropItemIndex).gameObject;
				Item oDropItem=new Item(oStageData.miaDropItem[i],-1,1);
				GameManager.Instance.SetItemIcon(oItemGObj,oDropItem);
				ItemUI oItemUI=oItemGObj.GetComponent<ItemUI>();
				oItemUI.mItem=oDropItem;
				oItemUI.miIndex=i;
				oItemUI.mdeEquipCallback=null;
				oItemUI.meItemPopupType=ItemPopupType.Info;
				iDropItemIndex++;
			}
		}
		
		UISprite oBattleButtonSprite=StageItemGObj.transform.FindChild("BattleButton").GetComponent<UISprite>();
		UILabel oBattleButtonLabel=StageItemGObj.transform.FindChild("BattleButton/TextLabel").GetComponent<UILabel>();
		UISprite oMultiBattleButtonSprite=StageItemGObj.transform.FindChild("MultiBattleButton").GetComponent<UISprite>();
		UILabel oMultiBattleButtonLabel=StageItemGObj.transform.FindChild("MultiBattleButton/TextLabel").GetComponent<UILabel>();
		// The buttons are only tinted as inactive when no battle is affordable; clicks are still
		// guarded by the checks in BattleStage and MultiBattleStage.
		if(iBattleCount>0) {
			oBattleButtonSprite.spriteName="Btn_03_Green_Nor";
			oBattleButtonLabel.color=new Color(1f,1f,1f,1f);
			oMultiBattleButtonSprite.spriteName="Btn_03_Green_Nor";
			oMultiBattleButtonLabel.color=new Color(1f,1f,1f,1f);
		}
		else {
			oBattleButtonSprite.spriteName="Btn_03_Inert";
			oBattleButtonLabel.color=new Color(1f,1f,1f,0.5f);
			oMultiBattleButtonSprite.spriteName="Btn_03_Inert";
			oMultiBattleButtonLabel.color=new Color(1f,1f,1f,0.5f);
		}

		Macro.UILabel(StageItemGObj,"StageCostLabel",iFieldCost.ToString());
	}
	/// <summary>
	/// Walks the grid children by index, so mStageDataList must have at least as many entries as
	/// the grid has rows, as SelectZone sets up.
	/// </summary>
	private void UpdateStageItemList() {
		for(int i=0;i<mStageGrid.transform.childCount;i++) {
			GameObject oStageItemGObj=mStageGrid.transform.GetChild(i).gameObject;

			StageData oStageData=mStageDataList[i];
			UpdateStageItem(oStageItemGObj,oStageData);
		}
	}

	/// <summary>
	/// Saves the index, marks only that zone row as selected, then rebuilds the stage grid from the
	/// current table, filtered by the cleared field level.
	/// </summary>
	public void SelectZone(int iIndex) {
		PlayerPrefs.SetInt("Campaign.CurZoneIndex",iIndex);
		for(int i=0;i<mZoneGrid.transform.childCount;i++) {
			GameObject oZoneItemGObj=mZoneGrid.transform.GetChild(i).gameObject;
			if(iIndex==i) {
				Macro.SetActive(oZoneItemGObj,"Select",true);
			}
			else {
				Macro.SetActive(oZoneItemGObj,"Select",false);
			}
		}

		StageData oZoneStageData=mZoneStageDataList[iIndex];
		mStageDataList=mCurStageTable.GetStageDataList(oZoneStageData.mZoneName,miClearFieldLevel);
		
		// Destroy is deferred to the end of the frame, so without DetachChildren the old rows
		// would still be counted by childCount and GetChild.
		foreach(Transform oChild in mStageGrid.transform) {
			GameObject.DestroyObject(oChild.gameObject);
		}
		mStageGrid.transform.DetachChildren();
		// A null list shows the info label, which Awake fills with the no-cleared-field message.
		if(mStageDataList!=null) {
			Macro.SetActive(mMainGObj,"InfoLabel",false);

			for(int i=0;i<mStageDataList.Count;i++) {
				GameObject oStageItemGObj=(GameObject)GameObject.Instantiate(Resources.Load("UI/Prefab/StageItem"));
				oStageItemGObj.transform.parent=mStageGrid.transform;
				oStageItemGObj.transform.localPosition=Vector3.zero;
				oStageItemGObj.transform.localScale=Vector3.one;
				StageItemUI oStageItemUI=oStageItemGObj.GetComponent<StageItemUI>();
				oStageItemUI.mCampaignPopupUI=this;
				oStageItemUI.miIndex=i;
				
				StageData oStageData=mStageDataList[i];
				
				UpdateStageItem(oStageItemGObj,oStageData);
			}
			
			mStageScrollView.ResetPosition();
			mStageGrid.Reposition();
		}
		else {
			Macro.SetActive(mMainGObj,"InfoLabel",true);
		}
		
		if(mStageDataList!=null) {
            // The start stage is highlighted only when its zone (miZoneLevel counts from 1) and
            // difficulty match the selection. The scroll moves 200 units per preceding row, so
            // stage 3 moves 400.
            if (mStartStageData != null && iIndex == mStartStageData.miZoneLevel-1 &&
                meDifficult == meStartStageDifficult) {
                mStageScrollView.MoveRelative(new Vector3(0,200*(mStartStageData.miStageLevel2-1),0));
                int iSelect = mStartStageData.miStageLevel2-1;
                // Skips the highlight when the start stage lies beyond the rows listed for this
                // cleared level.
                if (iSelect <= mStageGrid.transform.transform.childCount - 1) {
                    GameObject oStageItemGObj = mStageGrid.transform.GetChild(iSelect).gameObject;
                    Macro.SetActive(oStageItemGObj, "StartStageSprite", true);
                }
            }

		}
	}

	/// <summary>
	/// Creates one zone row per zone. It runs once per opening, before UpdateZoneList, which fills
	/// the rows in by index.
	/// </summary>
	private void MakeZoneList() {
		mZoneStageDataList=mCurStageTable.GetZoneStageDataList();
			for(int i=0;i<mZoneStageDataList.Count;i++) {
				GameObject oZoneItemGObj=(GameObject)GameObject.Instantiate(Resources.Load("UI/Prefab/ZoneItem"));
				oZoneItemGObj.transform.parent=mZoneGrid.transform;
				oZoneItemGObj.transform.localPosition=Vector3.zero;
				oZoneItemGObj.transform.localScale=Vector3.one;
				ZoneItemUI oZoneItemUI=oZoneItemGObj.GetComponent<ZoneItemUI>();
				oZoneItemUI.mCampaignPopupUI=this;
				oZoneItemUI.miIndex=i;
			}
			mZoneScrollView.ResetPosition();
			mZoneGrid.Reposition();
	}

	/// <summary>
	/// A zone shows its Close overlay when its StageData's miStageLevel is above the cleared stage
	/// level; for example, a cleared level of 12 closes a zone at 13.
	/// </summary>
	private void UpdateZoneList() {
		mZoneStageDataList=mCurStageTable.GetZoneStageDataList();
			int iStageLevel=mCurStageTable.GetClearStageLevel(miClearFieldLevel);
			for(int i=0;i<mZoneStageDataList.Count;i++) {
				GameObject oZoneItemGObj=mZoneGrid.transform.GetChild(i).gameObject;
				StageData oStageData=mZoneStageDataList[i];
				Macro.UITexture(oZoneItemGObj,"Icon","UI/Sprite/Map/"+oStageData.mMap);
				Macro.UILabel(oZoneItemGObj,"NameLabel",oStageData.miZoneLevel+" - "+oStageData.mZoneName);
				if(oStageData.miStageLevel<=iStageLevel) {
					Macro.SetActive(oZoneItemGObj,"Close",false);
				}
				else {
					Macro.SetActive(oZoneItemGObj,"Close",true);
				}
			}
	}

	/// <summary>
	/// Runs when the hard-stage info reply arrives. Without a start stage it restores the saved
	/// scroll offset and zone; otherwise it scrolls 180 units per preceding zone and selects the
	/// start zone, where SelectZone then applies the stage highlight.
	/// </summary>
	private void EndReceiveHardStageInfoList() {
		mMainGObj.SetActive(true);

		UpdateCampaingPoint();
		MakeZoneList();
		UpdateZoneList();
		if(mStartStageData==null) {
			float TopButtonPos = PlayerPrefs.GetFloat("Campaign.ZoneListScrollPos",0);
            mZoneScrollView.MoveRelative(new Vector3(0f, TopButtonPos, 0f));

            int iIndex=PlayerPrefs.GetInt("Campaign.CurZoneIndex",0);
			SelectZone(iIndex);
		}
		else {
			mZoneScrollView.MoveRelative(new Vector3(0,180*(mStartStageData.miZoneLevel-1),0));
			SelectZone(mStartStageData.miZoneLevel-1);
		}
	}
	public void ReceiveHardStageInfoList() {
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_CAMPAIGN_HARDSTAGE_INFO_LIST);
		GameManager.Instance.ShowWaitingPopup("Waiting...",PacketType.PT_G_TCP_CAMPAIGN_HARDSTAGE_INFO_LIST,EndReceiveHardStageInfoList);
	}

	/// <summary>
	/// Reparents the popup under the UI root, sets the event badges on the tabs, chooses the saved
	/// difficulty or the start stage's difficulty, then requests data. The main panel is hidden
	/// last, so nothing shows until EndReceiveHardStageInfoList turns it on.
	/// </summary>
	public void Show(int iClearNormalFieldLevel,int iClearHardFieldLevel,StageData StartStageData,Difficult eStartStageDifficult) {
		this.transform.parent=GameObject.Find("/UI Root").transform;
		this.transform.localPosition=Vector3.zero;
		this.transform.localScale=Vector3.one;

		if (GameManager.Instance.mEventTable.IsDoingEvent(EventData.Type.CampaignNormal)) {
            Macro.SetActive(mMainGObj, "NormalTabButton/EventSprite", true);
        }
        else {
            Macro.SetActive(mMainGObj, "NormalTabButton/EventSprite", false);
        }
        if (GameManager.Instance.mEventTable.IsDoingEvent(EventData.Type.CampaignHard)) {
            Macro.SetActive(mMainGObj, "HardTabButton/EventSprite", true);
        }
        else {
            Macro.SetActive(mMainGObj, "HardTabButton/EventSprite", false);
        }

		miClearNormalFieldLevel=iClearNormalFieldLevel;
		miClearHardFieldLevel=iClearHardFieldLevel;
		mStartStageData=StartStageData;
		if(mStartStageData==null) {
			// The saved difficulty defaults to Normal; any other stored value toggles no tab.
			meDifficult=(Difficult)PlayerPrefs.GetInt("Campaign.CurDifficult",(int)Difficult.Normal);

			if(meDifficult==Difficult.Normal) {
				Macro.UIToggle(mMainGObj,"NormalTabButton",true);
			}
			else if(meDifficult==Difficult.Hard) {
				Macro.UIToggle(mMainGObj,"HardTabButton",true);
			}
		}
		else {
			meStartStageDifficult=eStartStageDifficult;
			meDifficult=eStartStageDifficult;
			Macro.UIToggle(mMainGObj,meDifficult==Difficult.Hard?"HardTabButton":"NormalTabButton",true);
		}
		UpdateDifficult();
		ReceiveHardStageInfoList();

		mMainGObj.SetActive(false);
	}

	/// <summary>
	/// Caches the scroll views and grids by child path; the other methods assume these paths exist
	/// under Main.
	/// </summary>
	void Awake() {
		mMainGObj=transform.FindChild("Main").gameObject;
		mZoneScrollView=mMainGObj.transform.FindChild("ZoneList/ScrollView").GetComponent<UIScrollView>();
		mZoneGrid=mMainGObj.transform.FindChild("ZoneList/ScrollView/Grid").GetComponent<UIGrid>();
		mStageScrollView=mMainGObj.transform.FindChild("StageList/ScrollView").GetComponent<UIScrollView>();
		mStageGrid=mMainGObj.transform.FindChild("StageList/ScrollView/Grid").GetComponent<UIGrid>();
		Macro.UILabel(mMainGObj,"InfoLabel",LM.GetMsg(LM.CAMPAIGN_NO_CLEARED_FIELD));
	}

	void Start () {
	}
	
	/// <summary>
	/// The back key closes the popup through the same path as the close button, so the scroll
	/// offset and difficulty are saved.
	/// </summary>
	void Update () {
		if(GameManager.Instance.GetBackKeyDown(gameObject)) {
			ClickCloseButton();
		}
	}
}
