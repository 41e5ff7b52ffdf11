/*
 * Milestone states from NotStarted = 1 to Claimed = 4; the default value 0 has no name.
 */
namespace GooglePlayGames.BasicApi.Quests
{
	public enum MilestoneState
	{
		NotStarted = 1,
		NotCompleted,
		CompletedNotClaimed,
		Claimed
	}
}
