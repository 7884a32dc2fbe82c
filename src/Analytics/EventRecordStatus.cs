/*
 * Lists the possible outcomes of recording an analytics event, from failure through various
 * exceeded limits.
 */
namespace Analytics
{
    public enum EventRecordStatus
    {
	    Failed,
		Recorded,
		UniqueCountExceeded,
		ParamsCountExceeded,
		LogCountExceeded,
		LoggingDelayed,

    };
}
