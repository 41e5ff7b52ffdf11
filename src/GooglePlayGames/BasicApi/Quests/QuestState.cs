/*
 * Quest states from Upcoming = 1 to Failed = 6; the default value 0 has no name.
 */
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestState
	{
		Upcoming = 1,
		Open,
		Accepted,
		Completed,
		Expired,
		Failed
	}
}
