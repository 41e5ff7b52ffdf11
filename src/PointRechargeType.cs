/// <summary>
/// Recharge kinds numbered by position, from Field = 0 to Expedition = 3.
/// </summary>
public enum PointRechargeType
{
	Field,
	CampaignHardStage,
	Arena,
	Expedition
}
