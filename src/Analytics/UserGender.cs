/*
 * User gender for analytics, where None (value 0) is the default.
 */
namespace Analytics
{
	public enum UserGender
	{
	    None,
	    Male,
	    Female
	};
}
