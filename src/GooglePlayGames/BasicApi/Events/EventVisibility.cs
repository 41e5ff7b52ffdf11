/*
 * Hidden is 1 and Revealed is 2, so the default value 0 names neither.
 */
namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed
	}
}
