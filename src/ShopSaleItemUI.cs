using UnityEngine;

public class ShopSaleItemUI : MonoBehaviour
{
	public Item mItem = null;
	public ShopPopupUI mShopPopupUI = null;
	public int miIndex = 0;
	
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
	/// 상품 이미지 버튼을 클릭할 경우 호출할 콜백
	/// </summary>
    public void ClickShopSaleItem()
    {
		if(mItem != null)
        	GameManager.Instance.ShowItemPopup(mItem, 0, ItemPopupType.Info);
    }
    
    /// <summary>
	/// 구매 버튼을 클릭할 경우 상품을 구매한 호출할 콜백
	/// </summary>
    public void ClickBuyShopSaleItem()
    {
        mShopPopupUI.BuyShopSaleItem(miIndex);
    }
}
