/*
 * Gender for ad targeting: Unknown = 0, Male = 1, Female = 2.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}
