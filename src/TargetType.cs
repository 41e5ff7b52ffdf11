/// <summary>
/// Target selection kinds numbered by position, from None = 0 to ATKRange = 22.
/// </summary>
public enum TargetType
{
	None,
	All,
	Me,
	Random,
	MinHP,
	MaxHP,
	MinSP,
	MaxSP,
	Nearest,
	NearestSTR,
	NearestAGI,
	NearestINT,
	NearestVIT,
	NearestP,
	NearestM,
	Longest,
	LongestSTR,
	LongestAGI,
	LongestINT,
	LongestVIT,
	LongestP,
	LongestM,
	ATKRange
}
