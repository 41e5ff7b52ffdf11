/*
 * Copies received expedition data into client state. ExpeditionUserData takes a user's id, icon
 * name and experience from a ReceiveExpeditionUser. ExpeditionInfo takes the last castle,
 * expedition point and recharge count from a ReceiveExpeditionInfo, and writes the expedition coin
 * into GameManager.
 */
using System.Collections.Generic;

public class ExpeditionUserData : UserData
{
    public void SetReceiveExpeditionUser(ReceiveExpeditionUser oReceiveExpeditionUser)
    {
        mUserId = oReceiveExpeditionUser.mUserId;
        mIconName = oReceiveExpeditionUser.mIconName;
        miExp = (int)oReceiveExpeditionUser.miExp;
    }
}



public class ExpeditionInfo
{
    /// <summary>
    /// Not filled by either method here.
    /// </summary>
    public List<ExpeditionUserData> mExpeditionUserDataList = new List<ExpeditionUserData>();

    public int miLastCastle;
    public int miExpeditionPoint;                       // 원정 포인트
    public int miExpeditionRechargeCount;               // 마지막 원정 갱신



    public void SetReceiveExpeditionInfo(ReceiveExpeditionInfo oReceiveExpeditionInfo)
    {
        miLastCastle                = oReceiveExpeditionInfo.mBLastCastle;
        miExpeditionPoint           = oReceiveExpeditionInfo.mBExpeditionPoint;
        miExpeditionRechargeCount   = oReceiveExpeditionInfo.mBExpedtitionRechargeCount;
        // The coin is kept on GameManager, not in this object, so it is visible game-wide.
        GameManager.Instance.miExpeditionCoin = (int)oReceiveExpeditionInfo.miExpeditionCoin;
    }
}
