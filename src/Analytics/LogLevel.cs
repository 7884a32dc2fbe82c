/*
 * Analytics log verbosity levels, ordered from None (0) up to All (3).
 */
namespace Analytics
{
	public enum LogLevel
	{
	    None,
	    CriticalOnly,
	    Debug,
	    All
	};
}
