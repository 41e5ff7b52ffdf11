using UnityEngine;

/// <summary>
/// Carries one attendance day into a reusable grid cell: its reward, position, claim state and the
/// popup that handles taps.
/// </summary>
public class DailyAttendanceItemCellData : IReuseCellData
{
	// 순서.
	private int _mIndex = 0;
	public int Index
	{
		get
		{
			return _mIndex;
		}
		set
		{
			_mIndex = value;
		}
	}

	public DailyAttendancePopupUI mDailyAttendancePopupUI = null;
	public int miIndex = 0;
	public DailyAttendanceData mDailyAttendanceData = null;
	public bool mbGet = false; // 출석보상을 받았는지 여부.
}
