// Stand-in for the Google Mobile Ads plugin's AdSize: only the name, which src/GoogleMobileAds names.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}
}
