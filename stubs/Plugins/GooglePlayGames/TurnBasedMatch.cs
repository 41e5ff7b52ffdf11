// Stand-in for the Google Play Games plugin's TurnBasedMatch: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}
}
