// Stand-in for the Google Play Games plugin's SavedGameMetadataUpdate: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
	}
}
