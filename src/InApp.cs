/*
 * Runs one store purchase from start to finish through a single InApp object that persists across
 * scenes. Buy stores the caller's callback and pack index, then starts a coroutine that closes the
 * game socket, clears leftover check data, records the purchase in InAppData and asks Google Play
 * billing for the product. BuyComplete or BuyCancel brings control back. A completed purchase is
 * saved to PlayerPrefs, sent to the pay server, and then polled until GameManager.miCheckPayState
 * reads 5. FinishInApp clears the state, reconnects to the game server and logs in again, and only
 * after that login does the caller's callback receive the pack index.
 */
using UnityEngine;
using System.Collections;

internal class InApp : MonoBehaviour {
    public delegate void InAppCompleteCallback(int iIndex);

    InAppCompleteCallback mdeInAppCompleteCallback;

    int miIndex;
    
    /// <summary>
    /// Finds an InApp already in the scene, or creates a GameObject with one, so callers never get
    /// null.
    /// </summary>
    public static InApp Instance
    {
        get
        {
            if(sInstance == null)
            {
                sInstance = FindObjectOfType(typeof(InApp)) as InApp;
            }
            
            if(sInstance == null)
            {
                GameObject sInst = new GameObject("InApp");
                sInstance = sInst.AddComponent(typeof(InApp)) as InApp;
                
            }     
            
            return sInstance;
        }
    }
    
    /// <summary>
    /// The first instance claims sInstance and survives scene loads. Any later duplicate destroys
    /// its own GameObject, so purchase results reach only one handler.
    /// </summary>
    void Awake()
    {
        if(sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }       
        else
        {            
            Destroy(gameObject);
        }
    }

    private static InApp sInstance;
    
    IEnumerator BuyCoroutine(uint iShopItemCode)
    {   
        GameManager.Instance.ShowWaitBuyCubicPopup();
        // Waiting one frame lets the wait popup draw before the socket is closed.
        yield return null;

        // The game server connection stays closed for the whole purchase, and FinishInApp reopens
        // it.
        NetworkManager.Instance.SocketClose();

        ClearCheckInfoData();

        // These static fields carry the purchase to later steps; BuyComplete reads miMarketCode
        // from here.
        InAppData.mbIsUsingInApp = true;
        InAppData.miMarketCode = iShopItemCode;
        InAppData.miInAppIndex = miIndex;

        if(InAppData.m_eStoreType == E_STORE_TYPE.Googleplay)
        {        
            // The product is chosen by pack index, so miIndex must be a valid index into
            // maProductID (0 to 5).
            GoolgleIABManager.purchaseProduct(InAppData.maProductID[miIndex],"weldato");
        }
    }

    /// <summary>
    /// The callback and index are kept in fields until EndAccountLogin, so a second Buy before then
    /// overwrites them.
    /// </summary>
    public void Buy(uint iShopItemCode, int iIndex, InAppCompleteCallback deInAppCompleteCallback)
    {     
        mdeInAppCompleteCallback = deInAppCompleteCallback;
        miIndex = iIndex;
        StartCoroutine(BuyCoroutine(iShopItemCode));
    }

    public void BuyCancel()
    {
        FinishInApp();
    }

    public void BuyComplete(string orderID, string param1, string param2)
    {
        Debug.Log("BuyComplete");

        // The store parameters and market code are kept on the device until ClearCheckInfoData
        // deletes them when the next purchase starts or this one finishes.
        PlayerPrefs.SetString("InAppParam1", param1);
        PlayerPrefs.SetString("InAppParam2", param2);
        PlayerPrefs.SetInt("InAppItemID", (int)InAppData.miMarketCode);
        PlayerPrefs.Save();

        SendBuyData(orderID, param1, param2, InAppData.miMarketCode);
    }

    /// <summary>
    /// Switches from the game server to the pay server, queues SET_CHECKINFO with the user, the
    /// market code and both store parameters, and has the waiting popup call EndSetCheckInfo when
    /// the reply arrives.
    /// </summary>
    public void SendBuyData(string orderID, string param1, string param2, uint iMarketCode)
    {
        NetworkManager.Instance.SocketClose();

        NetworkManager.Instance.ConnetPayServer(NetworkManager.Instance.mPayServerIP,NetworkManager.Instance.miPayServerPort);
        NetworkInGame.AddSendPacket(PacketType.PT_P_TCP_SET_CHECKINFO,new SendSetCheckInfo(NetworkManager.Instance.miUserIndex,iMarketCode,param1,param2,InAppData.InAppCheckServer, NetworkManager.Instance.mPlatform, (short)GameManager.Instance.miUserLevel, InAppData.InAppCheckType));
        GameManager.Instance.ShowWaitingPopup("Waiting...",PacketType.PT_P_TCP_SET_CHECKINFO,new WaitingPacketData.EndCallback(EndSetCheckInfo), null);
    }

    public void EndSetCheckInfo()
    {
        StartCoroutine(DelaySendGetCheckInfo());
    }

    /// <summary>
    /// Serves as the error callback for GET_CHECKINFO, so an error simply schedules another delayed
    /// poll.
    /// </summary>
    public void ErrorSetCheckInfo(int iError)
    {
        EndSetCheckInfo();
    }

    IEnumerator DelaySendGetCheckInfo()
    {
        // The interval is in milliseconds; 3000 gives a 3 s wait. If the interval is still 0 from
        // ClearCheckInfoData, the wait ends almost at once.
        yield return new WaitForSeconds(GameManager.Instance.miCheckIntervalTime / 1000f);

        NetworkInGame.AddSendPacket(PacketType.PT_P_TCP_GET_CHECKINFO, new SendGetCheckInfo(NetworkManager.Instance.miUserIndex, GameManager.Instance.mlCheckKey));
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_P_TCP_GET_CHECKINFO, new WaitingPacketData.EndCallback(EndGetCheckInfo), new WaitingPacketData.ErrorCallback(ErrorSetCheckInfo));
    }

    void EndGetCheckInfo()
    {
        // State 5 ends the purchase, and any other value polls again after the same interval.
        if(GameManager.Instance.miCheckPayState == 5)
        {
            FinishInApp();
        }
        else
        {           
            StartCoroutine(DelaySendGetCheckInfo());
        }
    }

    void FinishInApp()
    {
        // The disconnect packet is queued before the socket is closed so the pay server is told
        // first. After that the game connection and login are rebuilt.
        InAppData.mbIsUsingInApp = false;

        ClearCheckInfoData();

        NetworkInGame.AddSendPacket(PacketType.PT_P_TCP_DISCONNECT, null);

        NetworkManager.Instance.SocketClose();
        NetworkManager.Instance.ConnetGameServer(NetworkManager.Instance.mGameServerIP, NetworkManager.Instance.miGameServerPort);        
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ACCOUNT_LOGIN, new SendLogin(NetworkManager.Instance.mPlatform, NetworkManager.Instance.mServerVersion, NetworkManager.Instance.mUserId, 0, 0));
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ACCOUNT_LOGIN, new WaitingPacketData.EndCallback(EndAccountLogin), null);
    }

    /// <summary>
    /// This is also reached after BuyCancel, so the callback runs whether or not the purchase went
    /// through.
    /// </summary>
    void EndAccountLogin()
    {
        GameManager.Instance.HideWaitBuyCubicPopup();

        mdeInAppCompleteCallback.Invoke(miIndex);
    }

    /// <summary>
    /// Zeroes the check fields in GameManager and deletes every in-app PlayerPrefs key, including
    /// the interval and key entries that this class does not write.
    /// </summary>
    void ClearCheckInfoData()
    {
        GameManager.Instance.mlCheckKey = 0;
        GameManager.Instance.miCheckIntervalTime = 0;        
        GameManager.Instance.miCheckOK_Cubic = 0;
        PlayerPrefs.DeleteKey("InAppParam1");
        PlayerPrefs.DeleteKey("InAppParam2");
        PlayerPrefs.DeleteKey("InAppItemID");
        PlayerPrefs.DeleteKey("InAppCheckIntervalTime");
        PlayerPrefs.DeleteKey("InAppCheckKey");
    }    
}
