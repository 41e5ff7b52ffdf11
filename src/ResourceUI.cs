/*
 * Shows the player's field points, cubic and gold on this panel, taking every value from
 * GameManager.Instance, and runs the field-point recharge flow. A click first checks the recharge
 * count against the VIP limit and asks for confirmation with the cost. On OK it spends cubic,
 * queues a recharge packet and shows a waiting popup. When the wait ends, it adds the points and
 * refreshes the labels.
 */
using UnityEngine;

public class ResourceUI : MonoBehaviour {

 	public void ShowFieldPointMsg( bool bShow )
	{
		Macro.SetActive( gameObject, "FieldPoint/FieldSprite/Msg", bShow );
	}

	/// <summary>
	/// Runs as the waiting popup's callback. The count is raised after the points are added, so the
	/// next cost lookup reads the next table row.
	/// </summary>
	void EndRechargeFieldPoint()
	{
		GameManager.Instance.miFieldPoint 
				+= GameManager.Instance.mServerValue.miFieldPointPerRecharge;
		GameManager.Instance.miFieldPointRechargeCount ++;

		UpdateResoureceInfo();
	}

	void OKAddFieldPoint()
	{
		PointRechargeData prd = GameManager.Instance.mPointRechargeTable.Get(
										GameManager.Instance.miFieldPointRechargeCount
															);
		// The packet is queued only when UseCubic returns true; otherwise the player is offered
		// the cubic shop through BuyCubicCallback.
		if( GameManager.Instance.UseCubic( prd.miFieldPointCubic ) )
		{
			SendPointRecharge packet = new SendPointRecharge(
													0,
													0);
			
			NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_POINT_RECHARGE, packet );

			GameManager.Instance.ShowWaitingPopup( "Waiting...", 
												 PacketType.PT_G_TCP_POINT_RECHARGE,
												 EndRechargeFieldPoint );
		}
		else
		{
			GameManager.Instance.ShowMsgPopup( MsgPopupType.OKCancel,
												LM.INSUFFICIENCY_CUBIC,
												GameManager.Instance.BuyCubicCallback );
		}
	}
	
	public void ClickAddFieldPointButton( )
	{
		VIPData vipData = GameManager.Instance.GetCurVIPData();

		// Recharge is allowed while the used count is below the VIP tier's limit; for example, a
		// limit of 3 allows counts 0, 1 and 2.
		if( GameManager.Instance.miFieldPointRechargeCount < vipData.miFieldPointRechargeCount)
		{
			PointRechargeData prd = GameManager.Instance.mPointRechargeTable.Get(
											GameManager.Instance.miFieldPointRechargeCount
																);

			// #1 becomes the cubic cost, #2 the points gained and #3 the recharges already used.
			string str = LM.GetMsg(LM.LOBBY_FIELDPOINT_RECHARGE);
			str = str.Replace("#1", prd.miFieldPointCubic.ToString());
			str = str.Replace("#2", GameManager.Instance.mServerValue.miFieldPointPerRecharge.ToString() );
			str = str.Replace("#3", GameManager.Instance.miFieldPointRechargeCount.ToString());

			GameManager.Instance.ShowMsgPopup( MsgPopupType.OKCancel,
													str,
													OKAddFieldPoint );
		}
		else
		{
			string str = LM.GetMsg(LM.LOBBY_CANNOT_RECHARGE_FIELDPOINT_VIP);
			str = str.Replace("#1", GameManager.Instance.miFieldPointRechargeCount.ToString() );

			GameManager.Instance.ShowMsgPopup( MsgPopupType.OK, str );
		}
	}

	public void ClickAddCubicButton( )
	{
		GameManager.Instance.ShowShopPopup( ShopData.CUBICSHOP_CODE );
	}

	public void ClickAddGoldButton( )
	{
		GameManager.Instance.ShowShopPopup( ShopData.GOLDSHOP_CODE );
	}

	public void UpdateResoureceInfo( )
	{
		Macro.UILabel( gameObject, "FieldPoint/FieldPointLabel", 
								GameManager.Instance.miFieldPoint.ToString()
														+ "/"
														+ GameManager.Instance.GetFieldPointMax()
				 	 );
		string str = string.Empty;

	    // The timer shows only below the maximum; at or above it the label is blanked.
	    if( GameManager.Instance.miFieldPoint < GameManager.Instance.GetFieldPointMax() )
		{
			// Remaining seconds are truncated to whole seconds by the int cast.
			str = GameManager.GetTimeString2( (int)GameManager.Instance.mfFieldPointRemainSec, 
		                                  GameManager.TimeStringType.Colon );
		}


		Macro.UILabel( gameObject, "FieldPoint/RechargeTimeLabel", str );

		Macro.UILabel( gameObject, "Cubic/CubicLabel", GameManager.Instance.miCubic.ToString() );
		Macro.UILabel( gameObject, "Gold/GoldLabel", GameManager.Instance.miGold.ToString() );
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
