using UnityEngine;

public class ShopListPopupUI : PopupUI
{
	GameObject mShopItemPrefab;
	UIScrollView mShopListScrollView;
	UIGrid mShopListGrid;
	
	public void ClickCloseButton()
	{	
		GameManager.Instance.HideShopListPopup();
	}
	
	public void ShowShopPopup(int iIndex)
	{
		ShopData oShopData = GameManager.Instance.mShopTable.GetByIndex(iIndex);
		GameManager.Instance.ShowShopPopup(oShopData.miCode);
	}
	
	public void UpdateShopList()
	{
		for(int c=mShopListGrid.transform.childCount-1;c>=0;--c)
		{
			Transform oOldChild = mShopListGrid.transform.GetChild(c);
			oOldChild.parent = null;
			Destroy(oOldChild.gameObject);
		}

		VIPData oCurVIPData = GameManager.Instance.GetCurVIPData();
		for(int i=0;i<GameManager.Instance.mShopTable.miCount;++i)
		{
			ShopData oShopData = GameManager.Instance.mShopTable.GetByIndex(i);

			bool bView = true;
			if(oShopData.miCode == ShopData.GOBLINSHOP_CODE)
			{
				if(oCurVIPData.miGoblinShopOpen > 0)
				{
					bView = true;
				}
				else
				{
					bView = false;
				}
			}
			else if(oShopData.miCode == ShopData.HIDDENSHOP_CODE)
			{
				if(oCurVIPData.miHiddenShopOpen > 0)
				{
					bView = true;
				}
				else
				{
					bView = false;
				}
			}

			if(bView)
			{
				GameObject oShopItemGO = (GameObject)Instantiate(mShopItemPrefab);
				oShopItemGO.transform.parent = mShopListGrid.transform;
				oShopItemGO.transform.localScale = Vector3.one;
				
				Macro.UISprite(oShopItemGO, "Icon", oShopData.mIcon, false);
				Macro.UILabel(oShopItemGO, "NameSprite/Text", oShopData.mName);

				if(oShopData.meType1 == ShopData.Type1.BuyOne)
				{
					if(GameManager.Instance.mbShopReload)
					{
						Macro.SetActive(oShopItemGO, "NewSprite", true);
					}
					else
					{
						Macro.SetActive(oShopItemGO, "NewSprite", false);
					}
				}
				
				ShopItemUI oShopItmeUIScript = oShopItemGO.GetComponent<ShopItemUI>();
				oShopItmeUIScript.mShopUI = this;
				oShopItmeUIScript.miIndex = i;
			}
		}
		
		mShopListGrid.GetComponent<UIGrid>().Reposition();
		mShopListScrollView.GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void EndReceiveShopItemList()
	{
		UpdateShopList();
		
		// 인앱
		#if UNITY_IPHONE || UNITY_ANDROID
		if(PlayerPrefs.HasKey("InAppParam1") && PlayerPrefs.HasKey("InAppParam2"))
		{
			string sParam1 = PlayerPrefs.GetString("InAppParam1", string.Empty);
			string sParam2 = PlayerPrefs.GetString("InAppParam2", string.Empty);
			uint iItemID = (uint)PlayerPrefs.GetInt("InAppItemID", 0);
			
			PlayerPrefs.DeleteKey("InAppParam1");
			PlayerPrefs.DeleteKey("InAppParam2");
			PlayerPrefs.DeleteKey("InAppItemID");
			PlayerPrefs.DeleteKey("InAppCheckIntervalTime");
			PlayerPrefs.DeleteKey("InAppCheckKey");
			
			InApp.Instance.SendBuyData(string.Empty, sParam1, sParam2, iItemID);
		}
		#endif
	}
	
	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		UpdateShopList();
	}

	void Awake()
	{
		mShopItemPrefab = Resources.Load<GameObject>("UI/Prefab/ShopItem"); 
		mShopListScrollView = transform.FindChild("Main/ShopList/ScrollView").GetComponent<UIScrollView>();
		mShopListGrid = mShopListScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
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
