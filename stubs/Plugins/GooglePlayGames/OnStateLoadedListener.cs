// Stand-in for the Google Play Games plugin's OnStateLoadedListener: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
	}
}
