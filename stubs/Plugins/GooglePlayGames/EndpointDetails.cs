// Stand-in for the Google Play Games plugin's EndpointDetails: only the name, which src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}
