// Stand-in for the Google Play Games plugin's IEvent: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}
