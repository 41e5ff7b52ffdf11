/*
 * Shows one reward: Awake caches the icon and label children once, then Show attaches the popup
 * under the UI root, sets the title and makes exactly one icon and its label visible for gold,
 * cubes or an item. The OK button and the back key both close it through the game manager.
 */
using UnityEngine;

public class RewardPopupUI : PopupUI {

    private GameObject mGoldSpriteGObj;
    private GameObject mCubicSpriteGObj;
    private GameObject mItemGObj;
    private UILabel mGoldCubicLabel;
    private UILabel mItemNameLabel;

    public void ClickOKButton()
    {
        GameManager.Instance.HideRewardPopup();
    }

    public void Show(string Title, RewardData oRewardData)
    {
        // Reparenting and then resetting local position and scale puts the popup at the root's
        // centre at unit size, whatever transform the prefab had.
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        UILabel oUILabel = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        oUILabel.text = Title;

        // A reward type other than these three changes only the title and keeps the visibility
        // left by the previous call.
        if (oRewardData.meRewardType == RewardType.Gold)
        {
            mGoldSpriteGObj.SetActive(true);
            mCubicSpriteGObj.SetActive(false);
            mItemGObj.SetActive(false);
            mGoldCubicLabel.gameObject.SetActive(true);
            mItemNameLabel.gameObject.SetActive(false);
            mGoldCubicLabel.text = "G" + oRewardData.miValue;
        }
        else if (oRewardData.meRewardType == RewardType.Cubic)
        {
            mGoldSpriteGObj.SetActive(false);
            mCubicSpriteGObj.SetActive(true);
            mItemGObj.SetActive(false);
            mGoldCubicLabel.gameObject.SetActive(true);
            mItemNameLabel.gameObject.SetActive(false);
            mGoldCubicLabel.text = "C" + oRewardData.miValue;
        }
        else if (oRewardData.meRewardType == RewardType.Item)
        {
            mGoldSpriteGObj.SetActive(false);
            mCubicSpriteGObj.SetActive(false);
            mItemGObj.SetActive(true);
            mGoldCubicLabel.gameObject.SetActive(false);
            mItemNameLabel.gameObject.SetActive(true);

            // The item is built from the reward's code and value to get its icon and name; a value
            // of 5 also shows as a yellow 5 through NGUI colour tags.
            Item oItem = new Item(oRewardData.miItemCode, -1, oRewardData.miValue);
            GameManager.Instance.SetItemIcon(mItemGObj, oItem, GameManager.SetItemIconEnableType.Keep);
            mItemNameLabel.text = oItem.mItemData.mName;

            oUILabel = mItemGObj.transform.FindChild("StatusLabel").GetComponent<UILabel>();
            oUILabel.text = "[ffff00]" + oRewardData.miValue + "[-]";
        }
    }

	void Awake ()
    {
        // Caching here lets Show run right after instantiation; each named child must exist in the
        // prefab or these lines throw.
        mGoldSpriteGObj = transform.FindChild("GoldSprite").gameObject;
        mCubicSpriteGObj = transform.FindChild("CubicSprite").gameObject;
        mItemGObj = transform.FindChild("Item").gameObject;
        mGoldCubicLabel = transform.FindChild("GoldCubicLabel").GetComponent<UILabel>();
        mItemNameLabel = transform.FindChild("ItemNameLabel").GetComponent<UILabel>();

        UILabel oUILabel = transform.FindChild("OKButton/NameLabel").GetComponent<UILabel>();
        oUILabel.text = LM.GetDic("확인");
    }

	void Start () {
	
	}
	
	void Update () {
        if (GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            ClickOKButton();
        }
    }
}
