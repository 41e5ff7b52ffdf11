/// <summary>
/// Reward kinds numbered by position, from None = 0 through FieldPoint = 9.
/// </summary>
public enum RewardType
{
	None,
	Gold,
	Cubic,
	Item,
	UserExp,
	HeroExp,
	ArenaCoin,
	ExpeditionCoin,
	GuildCoin,
	FieldPoint
}
