/// <summary>
/// Cubic use kinds: None = 0 and DailyDungeon = 1.
/// </summary>
public enum UseCubicType
{
	None,
	DailyDungeon
}
