/// <summary>
/// Mission names used as keys of GameManager.GetMissionValue/SetMissionValue.
/// </summary>
public static class MissionType
{
	public const string DAILY_GOLD_BUY = "DAILY_GOLD_BUY";
}
