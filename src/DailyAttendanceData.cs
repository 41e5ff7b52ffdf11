/// <summary>
/// Holds one day of the attendance schedule: the month and day, plus the cubic, gold or item
/// reward. SetData copies these values from a received packet.
/// </summary>
public class DailyAttendanceData
{
	public byte mBMonth = 0;			// 출석달(달)
	public byte mBDay = 0;				// 출석날(일)
	public int miCubic = 0;				// 큐빅
	public int miGold = 0;				// 골드
	public uint miItemCode = 0;			// 아이템
	public int miItemCount = 0;			// 아이템 갯수

	public void SetData(ReceiveDailyAttendance oReceiveDailyAttendance)
	{
		mBMonth = oReceiveDailyAttendance.mBMonth;
		mBDay = oReceiveDailyAttendance.mBDay;
		miCubic = (int)oReceiveDailyAttendance.miCubic;
		miGold = (int)oReceiveDailyAttendance.miGold;
		miItemCode = oReceiveDailyAttendance.miItemCode;
		miItemCount = oReceiveDailyAttendance.miItemCount;
	}
}
