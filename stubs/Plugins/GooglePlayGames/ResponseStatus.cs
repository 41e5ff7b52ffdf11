// Stand-in for the Google Play Games plugin's ResponseStatus: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}
