/*
 * Payload that BaseEntryPoint casts from event data for OnShowTransition; it defaults to entering
 * over one second.
 */
namespace SyreVik.Framework
{
	public class ShowTransitionData
	{
		public System.Action Callback;
		public bool IsEnter = true;
		public float Duration = 1f;
	}
}
