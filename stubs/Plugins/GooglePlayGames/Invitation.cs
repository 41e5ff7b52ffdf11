// Stand-in for the Google Play Games plugin's Invitation: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
