/// <summary>
/// Holds one mission's table definition together with its live progress (miValue) and claimed flag
/// (mbReward). SetMissionData copies server progress in and treats only a reward flag of exactly 1
/// as claimed; any other value counts as unclaimed.
/// </summary>
public class MissionData
{
    public uint miCode;
    public string mName;
    public int miRewardUserExp;
    public int miRewardFieldPoint;
    public int miRewardGold;
    public int miRewardCubic;
    public uint miRewardItem;
    public int miItemCount;
    public int miValue;
    public int miTargetValue;
    public int miOpenUserLevel;
    public string mGoogleID;
    public string mAppleID;
    public string mInfo;
    public bool mbReward;
    public bool mbChangeValue;

    public static uint DAILY_CUBIC_GET = 100000001;

    public void SetMissionData(ReceiveMission oReceiveMission)
    {
        miValue = (int)oReceiveMission.miValue;

        if (oReceiveMission.mBRewardFlag == 1)
        {
            mbReward = true;
        }
        else
        {
            mbReward = false;
        }
    }
}
