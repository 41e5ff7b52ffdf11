/// <summary>
/// Keeps six daily dungeon point counts, copied from a received packet's array.
/// </summary>
public class DailyDungeonInfo
{
	public int[] miaDailyDungeonPoint = new int[6];

	public void SetDailyDungeonInfo(ReceiveDailyDungeonInfo oReceiveDailyDungeonInfo)
	{
		for(int i = 0; i < miaDailyDungeonPoint.Length; ++i)
		{
			miaDailyDungeonPoint[i] = oReceiveDailyDungeonInfo.mBaDailyDungeonPoint[i];
		}
	}
}
