using UnityEngine;
using System.Collections.Generic;

public class ItemPopupUI : PopupUI
{
	public delegate void EquipCallback(Item oItem, int iIndex);
	
	Item mItem;
	int miIndex;
	ItemPopupType meItemPopupType;
	CharacterData mCharacterData;
	EquipCallback mdeEquipCallback;
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideItemPopup();
	}
	
	/// <summary>
	/// Applies an enhancement paid for in ItemEnhancePopupUI to the item in iSlotIndex.
	/// </summary>
	public void EnhanceItem(Item oItem, int iSlotIndex, int iEnhance, List<Item> MaterialItemList, int iPrice)
	{
	}
	
	/// <summary>
	/// Moves to the iIndex-th stage of the item's drop stage list.
	/// </summary>
	public void StageMove(int iIndex)
	{
	}
	
	public void Show(Item oItem, int iIndex, ItemPopupType eItemPopupType, CharacterData oCharacterData, EquipCallback deEquipCallback)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mItem = oItem;
		miIndex = iIndex;
		meItemPopupType = eItemPopupType;
		mCharacterData = oCharacterData;
		mdeEquipCallback = deEquipCallback;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
}
