/*
 * Lets the player pick how many units of one item to sell. Show builds an Item holding the owned
 * total and caps the sell count there. Held add or subtract buttons step the count through a
 * coroutine. The sell button reports the sale to GameManager, queues a sell packet and closes the
 * popup.
 */
using UnityEngine;
using System.Collections;

public class SellItemPopupUI : PopupUI
{
	Item mItem;
	int miMaxItemCount;
	int miSellCount;
	bool mbPressButton;
	int miAddSub;
	
	public SellItemPopupUI()
	{
		
	}

	public void ClickCloseButton()
	{
		GameManager.Instance.HideSellItemPopup();
	}

	public void ClickSellButton()
	{
		// Sells the chosen count: the count goes to UseItem, and price times count goes to AddGold
		// (for example 50 × 3 = 150), before the packet is queued.
		GameManager.Instance.UseItem(mItem.miCode, miSellCount);
		GameManager.Instance.AddGold(mItem.mItemData.miPrice * miSellCount);

		SendItemSell oSend = new SendItemSell();
		oSend.miaItemCodeArray.Initialize();
		oSend.msaItemCountArray.Initialize();
		// Only slot 0 is filled, so each sale carries one item code.
		oSend.miaItemCodeArray[0] = mItem.miCode;
		oSend.msaItemCountArray[0] = (ushort)miSellCount;
		oSend.mBOpt = 1;
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_SELL, oSend);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_SELL, null, null);
		
		GameManager.Instance.HideSellItemPopup();
	}

	IEnumerator AddSubItemCoroutine()
	{
		int iCount = 0;
		// Repeats until the button is released. The bounds checks stop stepping at zero or at the
		// cap, but the loop keeps waiting. Each step shortens the wait: 0.3, 0.2 and 0.1 s, then
		// 0.05 s; with no step yet it waits 0.6 s.
		while(mbPressButton)
		{
			if(miAddSub > 0 && miSellCount < miMaxItemCount)
			{
				AddSubItem(miAddSub);
				++iCount;
			}
			if(miAddSub < 0 && miSellCount > 0)
			{
				AddSubItem(miAddSub);
				++iCount;
			}

			float fTime = 0.6f;
			if(iCount == 1)
			{fTime = 0.3f;}
			else if(iCount == 2)
			{fTime = 0.2f;}
			else if(iCount == 3)
			{fTime = 0.1f;}
			else if(iCount >= 4)
			{fTime = 0.05f;}

			while(mbPressButton && fTime > 0)
			{
				// Unscaled time keeps the repeat working when the time scale is zero.
				fTime -= Time.unscaledDeltaTime;
				yield return null;
			}
		}
		yield break;
	}

	public void AddSubItem(int iAddSub)
	{
		// Moves units between the sell count and the remaining count, so their sum stays at the
		// cap; the coroutine checks the bounds.
		miSellCount += iAddSub;
		mItem.miCount -= iAddSub;
		UpdateData();
	}

	public void PressSubButton()
	{
		mbPressButton = true;
		miAddSub = -1;
		StartCoroutine(AddSubItemCoroutine());
	}

	public void ReleaseSubButton()
	{
		mbPressButton = false;
	}

	public void PressAddButton()
	{
		mbPressButton = true;
		miAddSub = 1;
		StartCoroutine(AddSubItemCoroutine());
	}

	public void ReleaseAddButton()
	{
		mbPressButton = false;
	}

	public void ClickMaxButton()
	{
		miSellCount = miMaxItemCount;
		mItem.miCount = 0;
		UpdateData();
	}

	public void UpdateData()
	{
		Macro.UILabel(gameObject, "PriceLabel/ValueLabel", "G" + mItem.mItemData.miPrice);

		int iTotalPrice = miSellCount * mItem.mItemData.miPrice;
		Macro.UILabel(gameObject, "TotalPriceLabel/ValueLabel", "G" + iTotalPrice.ToString() );

		GameObject oItemGO = transform.FindChild("Item").gameObject;
		GameManager.Instance.SetItemIcon(oItemGO, mItem, GameManager.SetItemIconEnableType.Keep, 1.0f);

		Macro.UILabel(gameObject, "CountLabel", miSellCount.ToString());
	}

	public void Show(uint iCode)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		// The popup's own Item starts with the owned total, which becomes the sell cap.
		mItem = new Item(iCode, -1, GameManager.Instance.GetItemTotalCount(iCode));
		miMaxItemCount = mItem.miCount;

		miSellCount = 0;

		UpdateData();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
