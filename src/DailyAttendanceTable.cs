using System.Collections.Generic;

/// <summary>
/// Holds daily attendance rows in the order they were added. Get indexes the list directly, so an
/// index outside 0 to GetCount() - 1 throws.
/// </summary>
public class DailyAttendanceTable : TextParse
{
	private List<DailyAttendanceData> mDailyAttendanceDataList = new List<DailyAttendanceData>();
	
	public void Clear()
	{
		mDailyAttendanceDataList.Clear();
	}
	
	public int GetCount()
	{
		return mDailyAttendanceDataList.Count;
	}
	
	public void Add(DailyAttendanceData oDailyAttendanceData)
	{
		mDailyAttendanceDataList.Add(oDailyAttendanceData);
	}
	
	public DailyAttendanceData Get(int iIndex)
	{
		return mDailyAttendanceDataList[iIndex];
	}
}
