/*
 * A list row that passes its stored index to the shop list popup when clicked.
 */
using UnityEngine;

public class ShopItemUI : MonoBehaviour
{
	public ShopListPopupUI mShopUI;
	public int miIndex;

	public void ClickShopItem()
	{
		mShopUI.ShowShopPopup(miIndex);
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
