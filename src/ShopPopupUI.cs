/*
 * Shows a shop as a popup. Show looks up the shop's ShopData and sends an item-list request. When
 * the reply arrives, UpdateShopItemList builds one ShopSaleItem prefab per slot and fills it
 * through UpdateInfinityShop (cubic and gold shops only) or UpdateBuyOneShop. Each slot's
 * ShopSaleItemUI holds a back reference and its index, so buy clicks come back to BuyShopSaleItem,
 * which charges the local balance before sending the purchase packet. For BuyOne shops, Update
 * shows a countdown to the server reset and re-requests the list when GameManager.mbShopReload is
 * set, and ClickReloadButton pays for a new assortment up to MAX_RELOAD times.
 */
using UnityEngine;
using System;
using PacketStructure;

public class ShopPopupUI : PopupUI
{
    /// <summary>
    /// Set by Show from the shop table, and every other method reads it, so Show must run before
    /// the rest.
    /// </summary>
    ShopData mCurShopData;

	GameObject mMainGObj;
	GameObject mTopSpriteGObj;
	
	UIScrollView mItemListScrollView;
	
	UIGrid mItemListGrid;
	
	/// <summary>
	/// Limit on miReloadCount in ClickReloadButton. With 10, counts 0 to 9 pass, so ten reloads are
	/// allowed and the eleventh shows the max-reload message.
	/// </summary>
	public static int MAX_RELOAD = 10;
	
    // Use this for initialization
    void Awake()
    {
		// Caches panel objects by hierarchy path once. The paths must match the popup prefab,
		// because FindChild returns null for a missing child and the .gameObject access then
		// throws.
		mMainGObj = transform.FindChild("Main").gameObject;
		
		mTopSpriteGObj = transform.FindChild("Main/TopSprite").gameObject;
		
		mItemListScrollView = transform.FindChild("Main/ItemList/ScrollView").GetComponent<UIScrollView>();
		mItemListGrid = mItemListScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
    }

    void Start()
    {

	}

    void Update()
    {
        // The device back key closes the popup the same way as the close button.
        if(GameManager.Instance.GetBackKeyDown(gameObject))
            ClickCloseButton();
		         
        // Only BuyOne shops have a reset countdown. Each frame it subtracts the current time from
        // the next reset at the server's reset hour, passes the seconds through SecToMinute and
        // writes the formatted text to the top bar.
        if(mCurShopData.meType1 == ShopData.Type1.BuyOne)
        {
            DateTime oDateTime = GameManager.Instance.GetNextResetTime(GameManager.Instance.mServerValue.miServerResetHour1, DateTime.Now);
            TimeSpan oTimeSpan = oDateTime - DateTime.Now;
            string msg = GameManager.GetTimeString(GameManager.SecToMinute((int)oTimeSpan.TotalSeconds), GameManager.TimeStringType.TimeText);
            Macro.UILabel(mTopSpriteGObj, "RemainReloadTime/TimeText", msg);
            
            // The flag is shared through GameManager. ReceiveShopItemList clears it for BuyOne
            // shops, so a set flag causes one new list request, not one per frame.
            if(GameManager.Instance.mbShopReload)
            {
				ReceiveShopItemList();
			}
        }
    }
    
	/// <summary>
	/// 상점 UI를 닫는 버튼을 클릭했을 경우 호출하는 콜백
	/// </summary>
    public void ClickCloseButton()
    {
		MainRootUI.mLobbyUI.MakeHeroList();
        GameManager.Instance.HideShopPopup();
    }
    
    /// <summary>
    /// 서버에 상품 리스트(갱신을 포함)를 요청하고 처리가 완료됐을 경우 호출되는 콜백
    /// </summary>
    public void EndReceiveShopReload()
    {
        // Completion callback of the reload request. Fetching the list again is what puts the new
        // assortment on screen.
        ReceiveShopItemList();
    }
    
    /// <summary>
    /// 갱신 버튼을 클릭했을 경우 호출하는 콜백
    /// </summary>
    public void ClickReloadButton()
    {
		// Reloads exist only for BuyOne shops. The cost is the first positive field in the order
		// gold, cubic, arena coin, expedition coin, guild coin, the same order UpdateBuyOneShop
		// uses for the button label. If none is positive, bBuy stays false and nothing is sent.
		if(mCurShopData.meType1 == ShopData.Type1.BuyOne)
		{
			bool bBuy = false;
			
			if(mCurShopData.miReloadCount < MAX_RELOAD)
			{
				if(mCurShopData.miReloadGold > 0)
				{
					// A gold or cubic shortfall opens an OK/Cancel popup with a purchase callback.
					// The coin currencies below show only an OK message.
					if(GameManager.Instance.UseGold(mCurShopData.miReloadGold) == true)
						bBuy = true;
					else
						GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GOLD, GameManager.Instance.BuyGoldCallback);
				}				
				else if(mCurShopData.miReloadCubic > 0)
				{
					if(GameManager.Instance.UseCubic(mCurShopData.miReloadCubic) == true)
						bBuy = true;
					else
						GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_CUBIC, GameManager.Instance.BuyCubicCallback);
				}
				else if(mCurShopData.miReloadArenaCoin > 0)
				{
					if(GameManager.Instance.UseArenaCoin(mCurShopData.miReloadArenaCoin) == true)
						bBuy = true;
					else
					{
						GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_ARENACOIN);
					}
				}
				else if(mCurShopData.miReloadExpeditionCoin > 0)
				{
					if(GameManager.Instance.UseExpeditionCoin(mCurShopData.miReloadExpeditionCoin) == true)
						bBuy = true;
                    else
                        GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_EXPEDITIONCOIN);
				}
				else if(mCurShopData.miReloadGuildCoin > 0)
				{
					if(GameManager.Instance.UseGuildCoin(mCurShopData.miReloadGuildCoin) == true)
						bBuy = true;
					else
					{
						GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_GUILDCOIN);
					}
				}
			}
			else
			{
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.SHOP_MAX_SHOP_RELOAD);
			}
			
			// Runs whether or not the payment succeeded, so the top-bar coin counter is redrawn
			// after every attempt.
			UpdateCoin();
			
			if(bBuy == true)
			{
				// The count is raised locally before the server answers. The reload packet carries
				// only the shop code, and EndReceiveShopReload then requests the fresh list.
				mCurShopData.miReloadCount++;
				
				NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_SHOP_RELOAD, new SendShopReload(mCurShopData.miCode));
				GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_SHOP_RELOAD, EndReceiveShopReload, null);
			}
		}
    }
    
    /// <summary>
    /// VIP정보 버튼을 클릭했을 경우 호출하는 콜백
    /// </summary>
    public void ClickVIPInfoButton()
    {
		GameManager.Instance.ShowVIPPopup();
    }
    
	/// <summary>
	/// 무한 상품 갯수를 적용한다.
	/// </summary>
    void UpdateInfinityShop()
    {
		// Infinity shops have no timed reset, so the countdown and reload button are hidden. The
		// VIP info button appears only in the cubic shop.
		Macro.SetActive(mTopSpriteGObj, "RemainReloadTime", false);
		Macro.SetActive(mTopSpriteGObj, "ReloadButton", false);
		
		if(mCurShopData.miCode == ShopData.CUBICSHOP_CODE)
		{
			Macro.SetActive(mTopSpriteGObj, "VIPInfoButton", true);
		}
		else
		{
			Macro.SetActive(mTopSpriteGObj, "VIPInfoButton", false);
		}
		
		// Assumes UpdateShopItemList has just created miItemMaxCount grid children and that
		// miaShopItemCode has at least that many entries.
		for(int i=0; i<mCurShopData.miItemMaxCount; i++)
        {
			GameObject oGObj = mItemListGrid.transform.GetChild(i).gameObject;
			
            ShopItemData oShopItemData = GameManager.Instance.mShopItemTable.Get(mCurShopData.miaShopItemCode[i]);
            
            oGObj.SetActive(true);
            
	        UILabel oNameLabel = oGObj.transform.FindChild("NameSprite/Text").GetComponent<UILabel>();
	        
            if(mCurShopData.miCode == ShopData.CUBICSHOP_CODE)
            {
				// Daily cubic products are labelled with their per-day amount miRate instead of a
				// total.
				if(oShopItemData.meType == ShopItemData.Type.DailyCubic)
				{
					oNameLabel.text = LM.GetDic("매일") + oShopItemData.miRate + " " + LM.GetDic("큐빅");
				}
				else
				{
					// The amount is the base miCubic plus two percentages of that base, each
					// truncated by integer division: the product's miGrade, and the VIP's
					// miCubicBonus when the VIP grade is above zero. Example: miCubic 100, miGrade
					// 10 and bonus 5 give 100 + 10 + 5 = 115.
					int iCubic = oShopItemData.miCubic;
					
					//상품에 할인율
					iCubic += oShopItemData.miCubic * oShopItemData.miGrade / 100;
					
					//VIP에 할인율
					VIPData oVIPData = GameManager.Instance.GetCurVIPData();
		        
					if(oVIPData.miGrade > 0)
					{
						iCubic += oShopItemData.miCubic * oVIPData.miCubicBonus / 100;
					}
					
					oNameLabel.text = iCubic + " " + LM.GetDic("큐빅");
				}
	        }
	        else if(mCurShopData.miCode == ShopData.GOLDSHOP_CODE)
	        {
				// The gold amount scales with the user's level gold. Level gold 500 and
				// miPriceCubic 2 give 500 * 2 * 10 = 10000, and BuyShopSaleItem grants the same
				// formula.
				int iGold = GameManager.Instance.GetUserLevelGold() * oShopItemData.miPriceCubic * 10;
				
				oNameLabel.text = iGold + " " + LM.GetDic("골드");
	        }
	        
			GameObject oItemGObj = oGObj.transform.FindChild("Item").gameObject;
			// Infinity slots use a 1.7 icon scale with no frame, while UpdateBuyOneShop sets 1.2
			// and shows the frame. Both layouts set these values explicitly on the shared prefab.
			oItemGObj.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			
			oItemGObj.transform.FindChild("Frame").gameObject.SetActive(false);
			
			GameObject oItemIconGObj = oItemGObj.transform.FindChild("Icon").gameObject;
			
			if(mCurShopData.miCode == ShopData.CUBICSHOP_CODE)
	        {
				// The icon is chosen by slot position, not by product: slot 0 loads ShopCubic001,
				// slot 1 loads ShopCubic002, and so on. The gold shop follows the same pattern.
				oItemIconGObj.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/Sprite/Item/ShopCubic00" + (i + 1));
				
				if(oShopItemData.meType == ShopItemData.Type.DailyCubic)
				{
					Macro.SetActive(oGObj, "Daily", true);
					Macro.UILabel(oGObj, "Daily/DailyLabel", LM.GetDic("매일"));
					Macro.UILabel(oGObj, "Daily/CubicLabel", "C" + oShopItemData.miRate);
					
					// A negative remaining time shows the sale message. Otherwise the label shows
					// the remaining minutes, iRemainTimeSec / 60 truncated.
					int iRemainTimeSec = GameManager.Instance.RemainDailyCubicSec();
					
					if(iRemainTimeSec < 0)
						Macro.UILabel(oGObj, "Daily/MonthLabel", LM.GetMsg(LM.SHOP_DAILYCUBIC_SALE));
					else
						Macro.UILabel(oGObj, "Daily/MonthLabel", GameManager.GetTimeString(iRemainTimeSec / 60, GameManager.TimeStringType.TimeText));
					
					// The buy button is shown only when less than one day (86400 seconds) remains,
					// which includes negative values.
					if(iRemainTimeSec < 60 * 60 * 24)
					{
						Macro.SetActive(oGObj, "BuyButton", true);
					}
					else
					{
						Macro.SetActive(oGObj, "BuyButton", false);
					}
				}
				else
				{
					Macro.SetActive(oGObj, "Daily", false);
				}
	        }
	        else if(mCurShopData.miCode == ShopData.GOLDSHOP_CODE)
	        {
				oItemIconGObj.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/Sprite/Item/ShopGold00" + (i + 1));
		    }

			oItemGObj.transform.FindChild("Back").GetComponent<UITexture>().mainTexture = null;
			oItemGObj.transform.FindChild("StatusLabel").gameObject.SetActive(false);
			
			oGObj.transform.FindChild("SoldOutSprite").gameObject.SetActive(false);
			
			GameObject oSaleGObj = oGObj.transform.FindChild("Sale").gameObject;
			
			UISprite oButtonTypeSprite = oGObj.transform.FindChild("BuyButton/Type").GetComponent<UISprite>();
			
			// The currency is the first positive price in the order gold, cubic, cash. Only cash
			// products can show the sale badge, which uses miGrade as the percentage, and the cash
			// sprite depends on whether the country string is "kr".
			if(oShopItemData.miPriceGold > 0)
			{
				oSaleGObj.SetActive(false);
				oButtonTypeSprite.spriteName = "Img_Gold";
				Macro.UILabel(oGObj, "BuyButton/Price", oShopItemData.miPriceGold.ToString());
			}
			else if(oShopItemData.miPriceCubic > 0)
			{
				oSaleGObj.SetActive(false);
				oButtonTypeSprite.spriteName = "Img_Cubic";
				Macro.UILabel(oGObj, "BuyButton/Price", oShopItemData.miPriceCubic.ToString());
			}
			else if(oShopItemData.miPriceCash > 0)
			{
				if(oShopItemData.miGrade > 0)
				{
					oSaleGObj.SetActive(true);
					Macro.UILabel(oSaleGObj, "Text", oShopItemData.miGrade + "%");
				}
				else
				{
					oSaleGObj.SetActive(false);
				}
				
                if(GameManager.Instance.mCountryStr == "kr")
                {
                    oButtonTypeSprite.spriteName = "Img_Cash";
                }
                else
                {
                    oButtonTypeSprite.spriteName = "Img_Cash2";
                }

			    // The cash price text is a dictionary lookup on the amount joined with a currency
			    // suffix.
			    string szCash = LM.GetDic(oShopItemData.miPriceCash + "원");
			    Macro.UILabel(oGObj, "BuyButton/Price", szCash);
			}
			
			ShopSaleItemUI oShopSaleItemUI = oGObj.GetComponent<ShopSaleItemUI>();
			
			// No Item is attached, so ClickShopSaleItem opens no item popup for infinity products.
			// The index routes the buy button to BuyShopSaleItem.
			oShopSaleItemUI.mItem = null;
			oShopSaleItemUI.mShopPopupUI = this;
			oShopSaleItemUI.miIndex = i;
        }
    }
    
	/// <summary>
	/// 한번만 구매 가능한 상점 형식을 적용한다.
	/// </summary>
    void UpdateBuyOneShop()
    {
        Macro.SetActive(mTopSpriteGObj, "RemainReloadTime", true);
		Macro.SetActive(mTopSpriteGObj, "ReloadButton", true);
		Macro.SetActive(mTopSpriteGObj, "VIPInfoButton", false);
		
		string szMsg = String.Empty;
		
        // The reload cost label has a one-letter prefix per currency, chosen in the same order
        // ClickReloadButton charges: G, C, a, e, g. Example: miReloadCubic 50 with no gold cost
        // shows C50.
        if(mCurShopData.miReloadGold > 0)
        {
			szMsg = "G" + mCurShopData.miReloadGold;
		}
		else if(mCurShopData.miReloadCubic > 0)
		{
			szMsg = "C" + mCurShopData.miReloadCubic;
		}
		else if(mCurShopData.miReloadArenaCoin > 0)
		{
			szMsg = "a" + mCurShopData.miReloadArenaCoin;
		}
		else if(mCurShopData.miReloadExpeditionCoin > 0)
		{
			szMsg = "e" + mCurShopData.miReloadExpeditionCoin;
		}
		else if(mCurShopData.miReloadGuildCoin > 0)
		{
			szMsg = "g" + mCurShopData.miReloadGuildCoin;
		}
		
		Macro.UILabel(mTopSpriteGObj, "ReloadButton/ResLabel", szMsg);

        for(int i=0; i<mCurShopData.miItemMaxCount; i++)
        {
			GameObject oGObj = mItemListGrid.transform.GetChild(i).gameObject;
            ShopItemData oShopItemData = GameManager.Instance.mShopItemTable.Get(mCurShopData.miaShopItemCode[i]);
            
            oGObj.SetActive(true);
            
			// A display Item built from the slot's item code with count 1. The real count from
			// miaItemCount is shown in StatusLabel and used for the price and the inventory grant.
			Item oItem = new Item(mCurShopData.miaItemCode[i], -1, 1);
			
			Macro.UILabel(oGObj, "NameSprite/Text", oItem.mItemData.mName);
			
			GameObject oItemGObj = oGObj.transform.FindChild("Item").gameObject;
			oItemGObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			
			oItemGObj.transform.FindChild("Frame").gameObject.SetActive(true);
			
			GameManager.Instance.SetItemIcon(oItemGObj, oItem, GameManager.SetItemIconEnableType.Enable);

			// Counts above 1 are drawn in yellow using the label's colour markup, and single items
			// show no count.
			if(mCurShopData.miaItemCount[i] > 1)
			{
		        szMsg = "[ffff00]" + mCurShopData.miaItemCount[i] + "[-]";
		    }
		    else
		    {
		   		szMsg = String.Empty;
			}

			Macro.UILabel(oItemGObj, "StatusLabel", szMsg);
			
			//판매상황
            if(mCurShopData.mBaShopItemBuyable[i]==1)
            {
			    // Only the value 1 counts as buyable. Any other byte shows the sold-out overlay.
			    oGObj.transform.FindChild("SoldOutSprite").gameObject.SetActive(false);
		    }
		    else
		    {
			    oGObj.transform.FindChild("SoldOutSprite").gameObject.SetActive(true);
			}
			
			oGObj.transform.FindChild("Sale").gameObject.SetActive(false);
            
            // The price is count times unit price in the first currency with a positive price, in
            // the order gold, cubic, arena, expedition, guild. Example: 3 items at 200 gold show
            // 600.
            if(oShopItemData.miPriceGold > 0)
            {
				Macro.UISprite(oGObj, "BuyButton/Type", "Img_Gold", true);
				
				int iPrice = mCurShopData.miaItemCount[i] * oShopItemData.miPriceGold;
				szMsg = iPrice.ToString();
            }
			else if(oShopItemData.miPriceCubic > 0)
			{
				Macro.UISprite(oGObj, "BuyButton/Type", "Img_Cubic", true);
			
				int iPrice = mCurShopData.miaItemCount[i] * oShopItemData.miPriceCubic;
				szMsg = iPrice.ToString();
			}
			else if(oShopItemData.miPriceArenaCoin > 0)
			{
				Macro.UISprite(oGObj, "BuyButton/Type", "Img_Pgold", true);
			
				int iPrice = mCurShopData.miaItemCount[i] * oShopItemData.miPriceArenaCoin;
				szMsg = iPrice.ToString();
			}
			else if(oShopItemData.miPriceExpeditionCoin > 0)
			{
				Macro.UISprite(oGObj, "BuyButton/Type", "Img_Cgold", true);
			
				int iPrice = mCurShopData.miaItemCount[i] * oShopItemData.miPriceExpeditionCoin;
				szMsg = iPrice.ToString();
			}
			else if(oShopItemData.miPriceGuildCoin > 0)
			{
				Macro.UISprite(oGObj, "BuyButton/Type", "Img_Ggold", true);
			
				int iPrice = mCurShopData.miaItemCount[i] * oShopItemData.miPriceGuildCoin;
				szMsg = iPrice.ToString();
			}
			
			Macro.UILabel(oGObj, "BuyButton/Price", szMsg);
			
			ShopSaleItemUI oShopSaleItemUI = oGObj.GetComponent<ShopSaleItemUI>();
			
			// The real Item is attached, so tapping the image opens its info popup.
			oShopSaleItemUI.mItem = oItem;
			oShopSaleItemUI.mShopPopupUI = this;
			oShopSaleItemUI.miIndex = i;
        }
    }
    
    public void CompleteBuyCubic(int iIndex)
    {
		// Callback passed to InApp.Buy. It refreshes the resource display, clears the mbBuyCubic
		// flag that BuyCubic set, zeroes mfServerCheckTime and redraws the infinity slots.
		GameManager.Instance.UpdateResourceInfo();
		GameManager.Instance.mbBuyCubic = false;
		GameManager.Instance.mfServerCheckTime = 0.0f;
		UpdateInfinityShop();
	}
    
    /// <summary>
    /// 큐빅을 구매한다.
    /// </summary>
    /// <param name='oShopItemData'>구매할 상품 데이터</param>
    public void BuyCubic(ShopItemData oShopItemData, int iIndex)
    {
		// Raised before the store call and cleared again in CompleteBuyCubic.
		GameManager.Instance.mbBuyCubic = true;
		
		InApp.Instance.Buy(oShopItemData.miShopItemCode, iIndex, CompleteBuyCubic);
    }

	/// <summary>
	/// 선택한 상품을 구매한다.
	/// </summary>
	/// <param name='iIndex'>구매할 상품 색인</param>
    public void BuyShopSaleItem(int iIndex)
    {
        // Checked before anything else, for every product type.
        if(GameManager.Instance.IsInventorFull())
        {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.SHOP_CANNOT_BUYSHOPITEM_INVENTORYFULL);
			return;
        }
        
        ShopItemData oShopItemData = GameManager.Instance.mShopItemTable.Get(mCurShopData.miaShopItemCode[iIndex]);
		
		// Slots whose buyable byte is not 1 are ignored without a message.
		if(mCurShopData.mBaShopItemBuyable[iIndex] == 1)
        {
			bool bBuy = false;
			
            // The charge is count times unit price in the first positive currency, in the order
            // gold, cubic, cash, arena, expedition, guild. Example: count 2 and miPriceCubic 30
            // charge 60 cubics. A false return from a Use method only shows a message, and bBuy
            // stays false.
            if(oShopItemData.miPriceGold > 0)
            {
              	int iPrice = mCurShopData.miaItemCount[iIndex] * oShopItemData.miPriceGold;
				
				if(GameManager.Instance.UseGold(iPrice) == true)
					bBuy = true;
				else
				{
					GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GOLD, GameManager.Instance.BuyGoldCallback);
				}
			}
			else if(oShopItemData.miPriceCubic > 0)
			{
				int iPrice = mCurShopData.miaItemCount[iIndex] * oShopItemData.miPriceCubic;
				
				if(GameManager.Instance.UseCubic(iPrice) == true)
					bBuy = true;
				else
					GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_CUBIC, GameManager.Instance.BuyCubicCallback);
			}
			else if(oShopItemData.miPriceCash > 0)
			{
				// Cash products leave this method here. ShowBuyCubicPopup receives this popup, the
				// product and the slot, and no packet or local change is made in this method.
				GameManager.Instance.ShowBuyCubicPopup(this, oShopItemData, iIndex);
				return;
			}
			else if(oShopItemData.miPriceArenaCoin > 0)
			{
				int iPrice = mCurShopData.miaItemCount[iIndex] * oShopItemData.miPriceArenaCoin;
				
				if(GameManager.Instance.UseArenaCoin(iPrice) == true)
					bBuy = true;
					else
					GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_ARENACOIN);
			}
			else if(oShopItemData.miPriceExpeditionCoin > 0)
			{
				int iPrice = mCurShopData.miaItemCount[iIndex] * oShopItemData.miPriceExpeditionCoin;
				
				if(GameManager.Instance.UseExpeditionCoin(iPrice) == true)
					bBuy = true;
                else
                    GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_EXPEDITIONCOIN);
			}
			else if(oShopItemData.miPriceGuildCoin > 0)
			{
				int iPrice = mCurShopData.miaItemCount[iIndex] * oShopItemData.miPriceGuildCoin;
				
				if(GameManager.Instance.UseGuildCoin(iPrice) == true)
					bBuy = true;
					else
					GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GUILDCOIN);
			}
			
			if(bBuy == true)
			{
				// Infinity products grant something only when miGold is positive. The gold uses
				// the same formula as the label in UpdateInfinityShop, the daily gold-buy mission
				// value is raised by one and sent, and then the purchase packet goes out.
				if(mCurShopData.meType1 == ShopData.Type1.Infinity)
				{
					if(oShopItemData.miGold > 0)
					{
						int iGold = GameManager.Instance.GetUserLevelGold() * oShopItemData.miPriceCubic * 10;
						
		                GameManager.Instance.AddGold(iGold);

                        GameManager.Instance.ResetMissionChangeValueFlag();
                        int iMissionValue = GameManager.Instance.GetMissionValue(MissionType.DAILY_GOLD_BUY);
                        iMissionValue++;
                        GameManager.Instance.SetMissionValue(MissionType.DAILY_GOLD_BUY, iMissionValue, MissionGroupTable.ValueSetType.GreatEqual);
                        GameManager.Instance.SendMissionValue();
		            
		                // The packet carries the slot as a 1-based byte, so index 0 is sent as 1.
		                NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_SHOP_ITEM_BUY, new SendShopItemBuy(mCurShopData.miCode, oShopItemData.miShopItemCode, (byte)(iIndex + 1)));
					    GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_SHOP_ITEM_BUY);
		            }
				}
				else if(mCurShopData.meType1 == ShopData.Type1.BuyOne)
				{
					// The slot is marked sold, given the overlay, and its item with the full count
					// is added to the inventory locally before the purchase packet is sent.
					mCurShopData.mBaShopItemBuyable[iIndex] = 0;//한번만 판매이서 못 산다
					
					Transform oGGObj = mItemListGrid.transform.GetChild(iIndex);
					oGGObj.FindChild("SoldOutSprite").gameObject.SetActive(true);
					
					Item oItem = new Item(mCurShopData.miaItemCode[iIndex], -1, mCurShopData.miaItemCount[iIndex]);
					
					GameManager.Instance.AddInventory(oItem);
					
		            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_SHOP_ITEM_BUY, new SendShopItemBuy(mCurShopData.miCode, oShopItemData.miShopItemCode, (byte)(iIndex + 1)));
					GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_SHOP_ITEM_BUY);
					
					UpdateCoin();
				}
			}
		}
	}
	
	void UpdateCoin()
	{
		// Shows the balance of the shop's special coin, chosen by which reload cost is positive,
		// in the order arena, expedition, guild. Shops reloaded with gold or cubics, or not
		// reloaded at all, hide the counter.
		GameObject oGObj = mTopSpriteGObj.transform.FindChild("Coin").gameObject;
		
		if(mCurShopData.miReloadArenaCoin > 0)
		{
			oGObj.SetActive(true);
			Macro.UISprite(oGObj, "CoinSprite", "Img_Pgold", true);
			Macro.UILabel(oGObj, "CoinLabel", GameManager.Instance.miArenaCoin.ToString());
		}
		else if(mCurShopData.miReloadExpeditionCoin > 0)
		{
			oGObj.SetActive(true);
			Macro.UISprite(oGObj, "CoinSprite", "Img_Cgold", true);
			Macro.UILabel(oGObj, "CoinLabel", GameManager.Instance.miExpeditionCoin.ToString());
		}
		else if(mCurShopData.miReloadGuildCoin > 0)
		{
			oGObj.SetActive(true);
			Macro.UISprite(oGObj, "CoinSprite", "Img_Ggold", true);
			Macro.UILabel(oGObj, "CoinLabel", GameManager.Instance.miGuildCoin.ToString());
		}
		else
		{
			oGObj.SetActive(false);
		}
	}

	/// <summary>
	/// 상품 리스트에 대한 UI 아이템을 생생하고 상품 갯수만큼 정보를 갱신한다.
	/// </summary>
    void UpdateShopItemList()
    {
     	//기존 상품을 삭제한다.
		foreach (Transform child in mItemListGrid.transform)
		{
			DestroyObject(child.gameObject);
		}
		
		// DestroyObject takes effect only at the end of the frame, so the children are also
		// detached now. Without this, GetChild(i) in the fill methods would still return the old
		// slots first.
		mItemListGrid.transform.DetachChildren();
		
		UpdateCoin();
		
		//새로운 상품을 생성한다.
		GameObject oResGObj = Resources.Load<GameObject>("UI/Prefab/ShopSaleItem");
		
		for(int i=0; i<mCurShopData.miItemMaxCount; i++)
		{
			// Creates miItemMaxCount slots, and the fill methods index children 0 to
			// miItemMaxCount-1.
			GameObject oGObj = (GameObject)Instantiate(oResGObj);
			oGObj.transform.parent = mItemListGrid.transform;
			// Reset after parenting, because assigning transform.parent keeps the world scale
			// instead of the prefab's local scale.
			oGObj.transform.localScale = Vector3.one;
		}
		
		// Run after the children exist, so the new slots are laid out and the scroll view returns
		// to its start position.
		mItemListGrid.Reposition();
		mItemListScrollView.ResetPosition();
		
		if(mCurShopData.meType1 == ShopData.Type1.Infinity)
		{
			// Other infinity shops get unfilled slots, since only the cubic and gold layouts
			// exist.
			if(mCurShopData.miCode == ShopData.CUBICSHOP_CODE ||
			   mCurShopData.miCode == ShopData.GOLDSHOP_CODE)
			{
       	   		UpdateInfinityShop();
			}
		}
		else if(mCurShopData.meType1 == ShopData.Type1.BuyOne)
		{
        	UpdateBuyOneShop();
		}
		
		// Reveals the panel that Show hid while the list was requested.
		mMainGObj.SetActive(true);
    }
    
    /// <summary>
    /// 서버에 상품 리스트(갱신을 포함)를 요청하고 처리가 완료됐을 경우 응답 처리를 한다.
    /// </summary>    
    public void ReceiveShopItemList()
    {
        // UpdateShopItemList is the waiting popup's completion callback, so the grid is rebuilt
        // only after the list reply arrives.
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_SHOP_ITEM_LIST, new SendShopItemList(mCurShopData.miCode));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_SHOP_ITEM_LIST, UpdateShopItemList);
		
		if(mCurShopData.meType1 == ShopData.Type1.BuyOne)
		{
        	GameManager.Instance.mbShopReload = false;
        }
    }
    
    /// <summary>
    /// UI를 표시한다.
    /// </summary>
    /// <param name='iShopCode'>
    /// Shop code.
    /// </param>
    
	public void Show(uint iShopCode)
	{
		// Attaches the popup to the scene's "/UI Root" object and resets its local position and
		// scale.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		// Get returns the table's own ShopData object, so local changes such as miReloadCount and
		// mBaShopItemBuyable remain on it after the popup closes.
		mCurShopData = GameManager.Instance.mShopTable.Get(iShopCode);
		Macro.UILabel(mTopSpriteGObj, "NameLabel", mCurShopData.mName);
		
        ReceiveShopItemList();
		
		// Keeps the panel hidden until UpdateShopItemList shows it.
		mMainGObj.SetActive(false);
	}
}
