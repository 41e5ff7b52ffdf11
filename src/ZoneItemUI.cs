using UnityEngine;

public class ZoneItemUI : MonoBehaviour
{
	public CampaignPopupUI mCampaignPopupUI;

	public int miIndex;
	
	public void ClickZoneItem()
	{
		mCampaignPopupUI.SelectZone(miIndex);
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
