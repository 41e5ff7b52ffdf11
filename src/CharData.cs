using UnityEngine;

public enum CharType
{
	Player = 1,
	Enemy = 2,
}

public enum CharType2			// 원래 CharType 이지만 CharType 이 사용되고 있음
{
	Hero = 0,					
	Monster = 1,
	Boss = 2,
}

public enum CharListType
{
	All = 1,
	Visible = 2,
}
