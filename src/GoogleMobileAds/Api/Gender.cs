/*
 * Ad-targeting gender, with explicit values so Unknown stays 0 and the default.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
	    Unknown = 0,
	    Male = 1,
	    Female = 2
	}
}
