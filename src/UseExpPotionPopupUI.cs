/*
 * Popup for choosing how many experience potions of one item code to use. Show captures the hero's
 * experience and the total held count. The plus, minus and max buttons then move units between
 * mItem's count and miUseCount, and UpdateData redraws the projected experience, the icon and the
 * chosen count. Holding plus or minus runs a coroutine that repeats faster the longer it is held.
 * OK applies the use locally, queues the use packet, shows a waiting popup and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UseExpPotionPopupUI : PopupUI
{
	/// <summary>
	/// Hero experience taken at Show, the base for the projected total.
	/// </summary>
	int miHeroExp;
	Item mItem;
	int miMaxItemCount;
	int miUseCount;

	bool mbPressButton = false;
	int miAddSub;

	public void ClickCloseButton()
	{
		GameManager.Instance.HideUseExpPotionPopup();
	}

	public void ClickOKButton()
	{
		GameManager.Instance.UseItem(mItem.miCode, miUseCount);
		// Experience gained is the item's miOption1 per potion times the chosen count.
		GameManager.Instance.AddHeroExp( mItem.mItemData.miOption1 * miUseCount );
		
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_USE, new SendItemUse(mItem.miCode, (ushort)miUseCount));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_USE);

		GameManager.Instance.HideUseExpPotionPopup();
	}

	IEnumerator AddSubItemCoroutine()
	{
		int iCount = 0;

		while( mbPressButton )
		{
			// Bounds are checked here, not in AddSubItem, which keeps the use count within 0 to
			// miMaxItemCount.
			if( miAddSub > 0 && miUseCount < miMaxItemCount ) 
			{
				AddSubItem( miAddSub );
				iCount++;
			}
			if( miAddSub < 0 && miUseCount > 0 )
			{
				AddSubItem( miAddSub );
				iCount++;
			}

			// The delay before the next step depends on steps taken: 0.3 s after the first, then
			// 0.2 and 0.1 s, and 0.05 s from the fourth on. If nothing could be added because the
			// count is at a bound, it stays at 0.6 s.
			float fTime = 0.6f;
			if( iCount == 1 )		fTime = 0.3f;
			else if( iCount == 2 )	fTime = 0.2f;
			else if( iCount == 3 )	fTime = 0.1f;
			else if( iCount >= 4 )	fTime = 0.05f;

			// Unscaled time keeps the repeat going while the game is paused, and a release ends
			// both loops within a frame.
			while( mbPressButton && fTime > 0 )			
			{
				fTime -= Time.unscaledDeltaTime;
				yield return null;
			}
		}
	}

	public void AddSubItem( int iAddSub )
	{
		miUseCount += iAddSub;
		// mItem.miCount is the count shown as left, so it drops by each unit that is moved into
		// the use count. The two always add up to miMaxItemCount.
		mItem.miCount -= iAddSub;
		
		UpdateData();
	}

	public void PressSubButton()
	{
		mbPressButton = true;
		miAddSub = -1;

		StartCoroutine( AddSubItemCoroutine() );
	}

	public void ReleaseSubButton()
	{
		mbPressButton = false;
	}

	public void PressAddButton()
	{
		mbPressButton = true;
		miAddSub = 1;

		StartCoroutine( AddSubItemCoroutine() );
	}

	public void ReleaseAddButton()
	{
		mbPressButton = false;
	}

	public void ClickMaxButton()
	{
		miUseCount = miMaxItemCount;
		mItem.miCount = 0;
		
		UpdateData();
	}

	public void UpdateData()
	{
		// Example: a base of 100, a miOption1 of 50 and 3 potions chosen shows 250.
		int iHeroExp = miHeroExp + miUseCount * mItem.mItemData.miOption1;
		Macro.UILabel( this.gameObject, "Exp/ExpLabel", iHeroExp.ToString() );

		GameObject tItem = transform.FindChild("Item").gameObject;
		GameManager.Instance.SetItemIcon( tItem, mItem );	

		Macro.UILabel( this.gameObject, "CountLabel", miUseCount.ToString() );
	}

	public void Show( uint iCode )
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale	= Vector3.one;

		miHeroExp = GameManager.Instance.miHeroExp;
		mItem = new Item(iCode, -1, GameManager.Instance.GetItemTotalCount(iCode));
		miMaxItemCount = mItem.miCount;
		miUseCount = 0;

		UpdateData();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
