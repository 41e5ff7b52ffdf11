/*
 * Runs the treasure box shop popup. Show asks the server for box info and keeps the main panel
 * hidden until the reply's callback fills in prices and the VIP-only third box. Every frame,
 * Update refreshes the free-open labels and writes each single-open box's mbFree flag into the
 * shared table rows. OpenTreasureBox reads that flag to decide whether to charge gold, cubic or
 * nothing. EndTreasureBoxOpen starts the reveal coroutine, which shakes the box, flies each entry
 * of mTreasureBoxOpenDataList into place and waits on any hero until its popup is confirmed. The
 * result OK button requests box info again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TreasureBoxPopupUI : PopupUI 
{
	/// <summary>
	/// Prefab instantiated once per reward by OpenTresureBoxCoroutine.
	/// </summary>
	private GameObject mItemPrefab;

	/// <summary>
	/// Hidden from Show until the info reply arrives, and hidden while a hero popup is open.
	/// </summary>
	private GameObject mMainGObj;

	/// <summary>
	/// The three box panels are children 0, 1 and 2 of TreasureBoxList/Grid. They pair with the
	/// general, high-class and magic click handlers in that order.
	/// </summary>
	private GameObject mTreasureBox01GObj = null;
	private GameObject mTreasureBox02GObj = null;
	private GameObject mTreasureBox03GObj = null;
	/// <summary>
	/// Result panel: hidden in Awake and after OK, shown only during and after a reveal.
	/// </summary>
	private GameObject mTreasureBoxResultGObj = null;

	/// <summary>
	/// Row of the box last requested; the reveal coroutine reads its prices to choose the Nor or
	/// Pre box sprites.
	/// </summary>
	private TreasureBoxData					mTreasureBoxData;
	private AudioClip						mOpenBoxAudioClip;
	private AudioClip						mItemMoveAudioClip;
	/// <summary>
	/// Set by OKHeroOpen. At the end of a reveal, true means at least one hero popup was confirmed,
	/// which triggers a hero list request.
	/// </summary>
	private bool							mbOKOpenHero = false;

	/// <summary>
	/// Results of the last open, one entry per reward. Nothing in this class adds to it, and its
	/// Count chooses the reveal layout.
	/// </summary>
	public List<TreasureBoxOpenData>		mTreasureBoxOpenDataList = new List<TreasureBoxOpenData>();

	// Use this for initialization
	void Awake() 
	{
		// All lookups below use fixed child paths, so they must match the prefab hierarchy.
		mItemPrefab = Resources.Load("UI/Prefab/Item") as GameObject;

		mMainGObj = transform.FindChild("Main").gameObject;

		mTreasureBox01GObj = mMainGObj.transform.FindChild("TreasureBoxList/Grid").GetChild(0).gameObject;
		mTreasureBox02GObj = mMainGObj.transform.FindChild("TreasureBoxList/Grid").GetChild(1).gameObject;
		mTreasureBox03GObj = mMainGObj.transform.FindChild("TreasureBoxList/Grid").GetChild(2).gameObject;
		mTreasureBoxResultGObj = mMainGObj.transform.FindChild("TreasureBoxResult").gameObject;
		mTreasureBoxResultGObj.SetActive(false);

		mOpenBoxAudioClip = Resources.Load("Sound/Wave/Box_Open01") as AudioClip;
		mItemMoveAudioClip = Resources.Load("Sound/Wave/Dagger_Attack_01") as AudioClip;
	}
	
	void Start() 
	{	
	}

	void Update() 
	{
		// The back key does the same as the close button.
		if(GameManager.Instance.GetBackKeyDown(gameObject))
			ClickCloseButton();
		
		// Runs every frame so countdowns tick and mbFree follows server time before any click
		// reaches OpenTreasureBox.
		UpdateFreeInfo();
	}

	public void ClickCloseButton()
	{
        // The lobby hero list is rebuilt before hiding, so heroes gained here appear there.
        MainRootUI.mLobbyUI.MakeHeroList();

		GameManager.Instance.HideTreasureBoxPopup();
	}

	public void ClickTreasureBox01Buy1()
	{
		// Each buy handler only passes a fixed box code; the magic box has only a single-open
		// handler.
		OpenTreasureBox(TreasureBoxData.GENERAL_BUY1_CODE);
	}

	public void ClickTreasureBox01Buy11()
	{
		OpenTreasureBox(TreasureBoxData.GENERAL_BUY11_CODE);
	}

	public void ClickTreasureBox02Buy1()
	{
		OpenTreasureBox(TreasureBoxData.HIGHCLASS_BUY1_CODE);
	}

	public void ClickTreasureBox02Buy11()
	{
		OpenTreasureBox(TreasureBoxData.HIGHCLASS_BUY11_CODE);
	}

	public void ClickTreasureBox03Buy1()
	{
		OpenTreasureBox(TreasureBoxData.MAGIC_BUY1_CODE);
	}

	void UpdateFreeInfo()
	{
		// Time left until the general box reloads; a positive value means the free open is still
		// counting down.
		System.TimeSpan oTimeSpan = GameManager.Instance.mTreasureBox01ReloadDateTime - GameManager.Instance.mServerDateTime;
		TreasureBoxData oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY1_CODE);
		TweenAlpha oTweenAlpha = mTreasureBox01GObj.transform.FindChild("Buy1/PriceLabel").GetComponent<TweenAlpha>();
		if(oTimeSpan.TotalSeconds > 0)
		{
			oTreasureBoxData.mbFree = false;
			oTweenAlpha.to = 1;

			// Paid state shows the gold price plus a countdown built from the whole seconds left,
			// e.g. 90.7 s is passed as 90.
			Macro.UILabel(mTreasureBox01GObj, "Buy1/PriceLabel", oTreasureBoxData.miPriceGold.ToString());
			Macro.UILabel(mTreasureBox01GObj, "Buy1/FreeRemainLabel", LM.GetDic("무료") + " : " + GameManager.GetTimeString2((int)oTimeSpan.TotalSeconds, GameManager.TimeStringType.Colon));
		}
		else 
		{
			// After the timer expires, the general box is free only while opens remain, shown as
			// remaining/miFreeReloadCount, e.g. 2/5.
			if(GameManager.Instance.miTreasureBox01RemainCount > 0)
			{
				oTreasureBoxData.mbFree = true;
				oTweenAlpha.to = 0;

				Macro.UILabel(mTreasureBox01GObj, "Buy1/PriceLabel", LM.GetDic("무료"));
				Macro.UILabel(mTreasureBox01GObj, "Buy1/FreeRemainLabel", LM.GetDic("무료 기회") + " : " + GameManager.Instance.miTreasureBox01RemainCount + "/" + oTreasureBoxData.miFreeReloadCount);
			}
			else
			{
				oTreasureBoxData.mbFree = false;
				oTweenAlpha.to = 1;

				Macro.UILabel(mTreasureBox01GObj, "Buy1/PriceLabel", oTreasureBoxData.miPriceGold.ToString());
				Macro.UILabel(mTreasureBox01GObj, "Buy1/FreeRemainLabel", "");
			}
		}

		// The high-class box has no remaining-count check: it is free as soon as its timer reaches
		// zero, and its price is in cubic.
		oTimeSpan = GameManager.Instance.mTreasureBox02ReloadDateTime - GameManager.Instance.mServerDateTime;
		oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.HIGHCLASS_BUY1_CODE);
		oTweenAlpha = mTreasureBox02GObj.transform.FindChild("Buy1/PriceLabel").GetComponent<TweenAlpha>();
		if(oTimeSpan.TotalSeconds > 0)
		{
			oTreasureBoxData.mbFree = false;
			oTweenAlpha.to = 1;

			Macro.UILabel(mTreasureBox02GObj, "Buy1/PriceLabel", oTreasureBoxData.miPriceCubic.ToString());
			Macro.UILabel(mTreasureBox02GObj, "Buy1/FreeRemainLabel", LM.GetDic("무료") + " : " + GameManager.GetTimeString2((int)oTimeSpan.TotalSeconds, GameManager.TimeStringType.Colon));
		}
		else 
		{
			oTreasureBoxData.mbFree = true;
			oTweenAlpha.to = 0;

			Macro.UILabel(mTreasureBox02GObj, "Buy1/PriceLabel", LM.GetDic("무료"));
			Macro.UILabel(mTreasureBox02GObj, "Buy1/FreeRemainLabel", "");
		}

		oTimeSpan = GameManager.Instance.mTreasureBox03ReloadDateTime - GameManager.Instance.mServerDateTime;
		oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.MAGIC_BUY1_CODE);
		// The magic box keeps its price labels directly on the panel, not under Buy1.
		oTweenAlpha = mTreasureBox03GObj.transform.FindChild("PriceLabel").GetComponent<TweenAlpha>();
		if(oTimeSpan.TotalSeconds > 0)
		{
			oTreasureBoxData.mbFree = false;
			oTweenAlpha.to = 1;

			Macro.UILabel(mTreasureBox03GObj, "PriceLabel", oTreasureBoxData.miPriceCubic.ToString());
			Macro.UILabel(mTreasureBox03GObj, "FreeRemainLabel", LM.GetDic("무료") + " : " + GameManager.GetTimeString2((int)oTimeSpan.TotalSeconds, GameManager.TimeStringType.Colon));
		}
		else
		{
			oTreasureBoxData.mbFree = true;
			oTweenAlpha.to = 0;

			Macro.UILabel(mTreasureBox03GObj, "PriceLabel", LM.GetDic("무료"));
			Macro.UILabel(mTreasureBox03GObj, "FreeRemainLabel", "");
		}
	}

	private void UpdateTresureBoxShop()
	{
		// Only the 11-open prices are set here; the single-open labels are handled each frame by
		// UpdateFreeInfo.
		TreasureBoxData oTreasureBoxData = null;

		oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY11_CODE);
		Macro.UILabel(mTreasureBox01GObj, "Buy11/PriceLabel", oTreasureBoxData.miPriceGold.ToString());

		oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.HIGHCLASS_BUY11_CODE);
		Macro.UILabel(mTreasureBox02GObj, "Buy11/PriceLabel", oTreasureBoxData.miPriceCubic.ToString());
		
		VIPData oVIPData = GameManager.Instance.GetCurVIPData();
		// The magic box panel is shown only when the current VIP level gives miMagicTreasureBox
		// above zero.
		if(oVIPData.miMagicTreasureBox > 0)
		{
			mTreasureBox03GObj.SetActive(true);
			
			//주간 특별판매 영웅
			ItemData item = GameManager.Instance.mItemTable.Get(GameManager.Instance.miaTreasureBox03HeroHearts[0]);
			// Index 0 of the hero hearts array is the weekly hero, and the daily heroes use
			// indexes 1 and up. The array therefore needs at least childCount + 1 entries.
			Macro.UITexture(mTreasureBox03GObj, "WeeklySaleHero/Hero/Icon", "UI/Sprite/Item/" + item.mIcon);
			
			//일간 특별판매 영웅
			GameObject dailyHeroListGrid = mTreasureBox03GObj.transform.FindChild("DailySaleHero/DailyHeroList").gameObject;
			for(int i=0; i<dailyHeroListGrid.transform.childCount; i++)
			{
				GameObject dailyHeroGObj = dailyHeroListGrid.transform.GetChild(i).gameObject;
				item = GameManager.Instance.mItemTable.Get(GameManager.Instance.miaTreasureBox03HeroHearts[i+1]);
				Macro.UITexture(dailyHeroGObj, "Icon", "UI/Sprite/Item/" + item.mIcon);
			}
		}
		else
		{
			mTreasureBox03GObj.SetActive(false);	
		}
	}

	public void OpenTreasureBox(uint iCode)
	{
		// The inventory check comes before any charge, so nothing is spent when the inventory is
		// full.
		if(GameManager.Instance.IsInventorFull() == true)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.SHOP_CANNOT_BUYSHOPITEM_INVENTORYFULL, null, null);
			return;
		}

		// The code must exist in the table, since the row is used without a null check.
		mTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(iCode);
		
		bool bEnoughtMoneyToBuy = false;

		// mbFree is written by UpdateFreeInfo. Gold is tried before cubic, so a row with both
		// prices is charged gold only. A row that has neither price and is not free sends nothing.
		if(mTreasureBoxData.mbFree == true)
		{
			bEnoughtMoneyToBuy = true;
		}
		else if(mTreasureBoxData.miPriceGold > 0)
		{
			if(GameManager.Instance.UseGold(mTreasureBoxData.miPriceGold))
			{
				bEnoughtMoneyToBuy = true;
			}
			else
			{
				// On a shortage, an OK/Cancel popup offers to buy currency, and no open request is
				// sent.
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GOLD, GameManager.Instance.BuyGoldCallback, null);	
			}
		}
		else if(mTreasureBoxData.miPriceCubic > 0)
		{
			if(GameManager.Instance.UseCubic(mTreasureBoxData.miPriceCubic))
			{
				bEnoughtMoneyToBuy = true;
			}
			else
			{
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_CUBIC, GameManager.Instance.BuyCubicCallback, null);
			}
		}

		if(bEnoughtMoneyToBuy)
		{
			// Sends the box code with a count of 1, and registers EndTreasureBoxOpen with the
			// waiting popup for this packet type.
			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_TREASURE_BOX_OPEN, new SendTreasureBoxOpen(mTreasureBoxData.miCode, 1));
			GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_TREASURE_BOX_OPEN, EndTreasureBoxOpen);
		}
	}

	void OKHeroOpen()
	{
		// Callback of the hero popup: it shows the main panel again and ends the wait loop in
		// OpenTresureBoxCoroutine.
		mMainGObj.SetActive(true);
		mbOKOpenHero = true;
	}

	/// <summary>
	/// Counts unscaled time so the reveal keeps its pace even when Time.timeScale is 0 or slowed.
	/// </summary>
	IEnumerator WaitForUnscaledTime(float fWaitTime)
	{
		float fTime = 0;
		while(fTime < fWaitTime)
		{		
			fTime += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	IEnumerator OpenTresureBoxCoroutine(Vector3 StartPos, Vector3 EndPos, TreasureBoxOpenData oTreasureBoxOpenData)
	{
		GameObject ItemGObj = Instantiate(mItemPrefab) as GameObject;
		// Parented under TreasureBoxItem so that the next reveal's cleanup destroys it.
		ItemGObj.transform.parent = mMainGObj.transform.FindChild("TreasureBoxResult/TreasureBoxItem");
		ItemGObj.transform.localPosition = StartPos;
		ItemGObj.transform.localRotation = Quaternion.identity;
		ItemGObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			
		// Heroes are looked up by heart item code; other rewards become an Item carrying the
		// reward count.
		if(oTreasureBoxOpenData.meType == TreasureBoxOpenData.Type.Hero)
		{
			CharacterData oCharacterData = GameManager.Instance.mCharacterTable.GetByHeartsItemCode(oTreasureBoxOpenData.miItemCode);
			GameManager.Instance.SetHeroItemIcon(ItemGObj, oCharacterData);
		}
		else
		{
			Item oItem = new Item( oTreasureBoxOpenData.miItemCode, -1, oTreasureBoxOpenData.miItemCount );	
			GameManager.Instance.SetItemIcon(ItemGObj, oItem, GameManager.SetItemIconEnableType.Keep);
		}
				
		SoundManager.Instance.PlayEffectWave(mItemMoveAudioClip);
		
		// Moves in 10 equal steps, each a tenth of the path with a 36° turn (one full spin), 0.03
		// s apart, about 0.3 s in all. E.g. from (0,0) to (0,-50), each step moves 5 units down.
		Vector3 DPos = (EndPos - StartPos);
		DPos /= 10;
		for(int i=0; i<10; i++)
		{
			ItemGObj.transform.localPosition = ItemGObj.transform.localPosition + DPos;
			ItemGObj.transform.Rotate(new Vector3(0, 0, 36));
			yield return StartCoroutine(WaitForUnscaledTime(0.03f));
		}

		// Squares the icon after the spin.
		ItemGObj.transform.localRotation = Quaternion.identity;
		
		// For a hero, the coroutine hides the main panel, shows the hero popup and yields until
		// OKHeroOpen sets the flag. Later rewards therefore wait for the confirmation.
		if(oTreasureBoxOpenData.meType == TreasureBoxOpenData.Type.Hero)
		{
			mMainGObj.SetActive(false);
							
			CharacterData oCharacterData = GameManager.Instance.mCharacterTable.GetByHeartsItemCode(oTreasureBoxOpenData.miItemCode);
			mbOKOpenHero = false;
			GameManager.Instance.ShowOpenHeroPopup(oCharacterData, OKHeroOpen);
			while(mbOKOpenHero == false)
				yield return null;
		}
	}

	IEnumerator TreasureBoxOpenCoroutine()
	{
		// Reset so the flag reflects only heroes shown in this reveal.
		mbOKOpenHero = false;
		mTreasureBoxResultGObj.SetActive(true);
		
		GameObject TreasureBoxItemGObj = mMainGObj.transform.FindChild("TreasureBoxResult/TreasureBoxItem").gameObject;
		// Removes the icons of the previous reveal.
		foreach(Transform oItemTransform in TreasureBoxItemGObj.transform)
			DestroyObject(oItemTransform.gameObject);
		
		SoundManager.Instance.PlayEffectWave(mOpenBoxAudioClip);
		
		GameObject TreasureBoxGObj = mMainGObj.transform.FindChild("TreasureBoxResult/TreasureBox").gameObject;
		GameObject TreasureBoxLightGObj = TreasureBoxGObj.transform.FindChild("Light").gameObject;
		TreasureBoxLightGObj.gameObject.SetActive(false);
		UISprite oUISprite = TreasureBoxGObj.GetComponent<UISprite>();
		// Gold-priced rows use the Nor sprites and cubic-priced rows the Pre sprites: 01 while
		// closed, 02 once opened after the shake.
		if(mTreasureBoxData.miPriceGold > 0)
		{
			oUISprite.spriteName = "Icon_Box_Nor01";
		}
		else if(mTreasureBoxData.miPriceCubic > 0)
		{
			oUISprite.spriteName = "Icon_Box_Pre01";
		}
		
		// Shake strength starts at 0.1 and drops 0.01 every 0.05 s, so it lasts roughly ten steps,
		// about half a second. The box then snaps back to its starting world position.
		float fShakeIntensity = 0.1f;
		float fShakeDecay = 0.01f;
		
		Vector3 OriginalPos = TreasureBoxGObj.transform.position;
		while(true)
		{		
			if(fShakeIntensity > 0)
			{
				Vector2 ShakeVec = Random.insideUnitCircle * fShakeIntensity;		
				TreasureBoxGObj.transform.position = OriginalPos + new Vector3(ShakeVec.x, ShakeVec.y, 0);
				fShakeIntensity -= fShakeDecay;
			}
			else
			{
				TreasureBoxGObj.transform.position = OriginalPos;
				break;
			}
			
			yield return StartCoroutine(WaitForUnscaledTime(0.05f));
		}
		
		TreasureBoxLightGObj.gameObject.SetActive(true);
		if(mTreasureBoxData.miPriceGold > 0)
		{
			oUISprite.spriteName = "Icon_Box_Nor02";
		}
		else if(mTreasureBoxData.miPriceCubic > 0)			
		{
			oUISprite.spriteName = "Icon_Box_Pre02";
		}
		
		// A single result lands just below the box, at (0,-50).
		if(mTreasureBoxOpenDataList.Count == 1)
		{
			TreasureBoxOpenData oTreasureBoxOpenData = mTreasureBoxOpenDataList[0];
			yield return StartCoroutine(OpenTresureBoxCoroutine(TreasureBoxGObj.transform.localPosition, new Vector3(0.0f, -50.0f, 0), oTreasureBoxOpenData));
		}
		else if(mTreasureBoxOpenDataList.Count == 6)
		{
			// Six results go three per row: x at -180, 0 and 180, rows at y 20 and -160. E.g. i=4
			// gives iX 1 and iY 1, so the icon lands at (0,-160).
			int iX = 0;
			int iY = 0;
			for(int i=0; i<mTreasureBoxOpenDataList.Count; i++)
			{
				TreasureBoxOpenData oTreasureBoxOpenData = mTreasureBoxOpenDataList[i];
				Vector3 EndPos = new Vector3(-180.0f + iX * 180, 20.0f - iY * 180, 0);
				yield return StartCoroutine(OpenTresureBoxCoroutine(TreasureBoxGObj.transform.localPosition, EndPos, oTreasureBoxOpenData));
				
				iX++;
				if(iX == 3)
				{
					iY++;
					iX = 0;
				}
			}	
		}
		else //11
		{
			// Any other count lands the first result alone at (-450,-70). The rest go five per row
			// from x -250 in steps of 180. E.g. i=6 wraps to iX 0 and iY 1, so it lands at
			// (-250,-160).
			TreasureBoxOpenData oTreasureBoxOpenData = mTreasureBoxOpenDataList[0];
			yield return StartCoroutine(OpenTresureBoxCoroutine(TreasureBoxGObj.transform.localPosition, new Vector3(-450.0f, -70.0f, 0), oTreasureBoxOpenData));
			
			int iX = 0;
			int iY = 0;
			for(int i=1; i<mTreasureBoxOpenDataList.Count; i++)
			{
				oTreasureBoxOpenData = mTreasureBoxOpenDataList[i];
				Vector3 EndPos = new Vector3(-250.0f + iX * 180, 20.0f - iY * 180, 0);
				yield return StartCoroutine(OpenTresureBoxCoroutine(TreasureBoxGObj.transform.localPosition, EndPos, oTreasureBoxOpenData));
				
				iX++;
				if(iX == 5)
				{
					iY++;
					iX = 0;
				}
			}
		}

		//미션 체크하기
		GameManager.Instance.ResetMissionChangeValueFlag();
		// The daily open mission counter rises by the number of results, e.g. by 11 for an
		// 11-result open.
		int iValue = GameManager.Instance.GetMissionValue("DAILY_TREASUREBOX_OPEN") + mTreasureBoxOpenDataList.Count;
		GameManager.Instance.SetMissionValue("DAILY_TREASUREBOX_OPEN", iValue, MissionGroupTable.ValueSetType.GreatEqual);
		GameManager.Instance.SendMissionValue(null, null);

		// The hero list is requested only when a hero popup was confirmed during this reveal.
		if(mbOKOpenHero == true)
		{
			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_LIST, null);
			GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_HERO_LIST, EndReceiveHeroList);
		}
		// The OK button appears only after all animations, so the panel can't be closed
		// mid-reveal.
		mTreasureBoxResultGObj.transform.FindChild("OKButton").gameObject.SetActive(true);
	}

	void EndReceiveHeroList()
	{
		MainRootUI.mLobbyUI.MakeHeroList();
	}

	public void EndTreasureBoxOpen()
	{
		// Hidden before the coroutine starts; the coroutine shows it again at its end.
		mTreasureBoxResultGObj.transform.FindChild("OKButton").gameObject.SetActive(false);
		StartCoroutine(TreasureBoxOpenCoroutine());

		// Items are added to the inventory at once, while the reveal animation is still running.
		for(int i=0; i<mTreasureBoxOpenDataList.Count; i++)
		{
			TreasureBoxOpenData oTreasureBoxOpenData = mTreasureBoxOpenDataList[i];
			if(oTreasureBoxOpenData.meType == TreasureBoxOpenData.Type.Item) // hero는 서버에서 인벤토리에 추가해준다
			{
				Item oItem = new Item( oTreasureBoxOpenData.miItemCode, -1, oTreasureBoxOpenData.miItemCount );	
				GameManager.Instance.AddInventory(oItem);
			}
		}
	}

	public void ClickTresureBoxResultOKButton()
	{
		// Closing the result panel requests box info again, so timers and counts refresh; the main
		// panel returns in UpdateTreasureBoxInfo.
		mTreasureBoxResultGObj.SetActive(false);
        SendTresureBoxInfo();
	}
	
	void UpdateTreasureBoxInfo()
	{
		UpdateTresureBoxShop();
		// The main panel is shown only after the shop labels are filled.
		mMainGObj.SetActive(true);
	}
		
	void SendTresureBoxInfo()
    {
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_TREASURE_BOX_INFO, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_TREASURE_BOX_INFO, UpdateTreasureBoxInfo);
    }

	public void Show()
	{
		// Places the popup under the UI root with a reset local position and scale.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		SendTresureBoxInfo();
		// The main panel stays hidden until the info reply's callback shows it.
		mMainGObj.SetActive(false);
	}
}
