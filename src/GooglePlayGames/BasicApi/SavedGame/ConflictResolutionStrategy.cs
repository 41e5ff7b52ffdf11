/*
 * Strategies numbered 0 to 2, taken by OpenWithAutomaticConflictResolution to pick a version
 * without a callback.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged
	}
}
