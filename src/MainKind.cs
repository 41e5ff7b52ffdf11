/// <summary>
/// Point kinds sent in POINT_RECHARGE, numbered as PointRechargeType (Field 0, CampaignHardStage 1, Arena 2).
/// </summary>
public enum MainKind
{
	BUY_ARENA_POINT	= (int)PointRechargeType.Arena,
}
