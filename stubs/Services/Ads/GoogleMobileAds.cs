/*
 * Stands in for the Google Mobile Ads API types that src/GoogleMobileAds names in its banner client
 * interface (AdRequest, AdSize); nothing builds or loads a banner through them.
 */
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdSize
	{
	}
}
