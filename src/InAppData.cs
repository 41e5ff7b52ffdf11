/// <summary>
/// Static purchase settings and state shared with InApp: price, cubic and product arrays indexed by
/// the same pack index (0 to 5), the store type, the check server and type sent with SET_CHECKINFO,
/// and the in-use flag, market code and index set when a purchase begins.
/// </summary>
public class InAppData
{
    public static E_STORE_TYPE m_eStoreType = E_STORE_TYPE.Googleplay;
    public static int[] maPrice = new int[] { 3300, 5500, 11000, 33000, 55000, 110000 };
    public static int[] maCubic = new int[6];

    public static string GameID = "0004";
    public static string InAppCheckServer = "live";
    public static byte InAppCheckType = 1;

    public static string[] maProductID = new string[] {"com.weldato.herohearts.packagea", "com.weldato.herohearts.packageb", "com.weldato.herohearts.packagec", "com.weldato.herohearts.packaged", "com.weldato.herohearts.packagee", "com.weldato.herohearts.packagef"};
    
    public static bool mbIsUsingInApp = false;
    public static uint miMarketCode = 0;
    public static int miInAppIndex = 0;

    public static void Init()
    {
        
    }
}
