/*
 * Holds the one static entry point that receives SendEvent calls. While none is set, events are
 * silently dropped.
 */
namespace SyreVik.Framework
{
	public class EntryPointHelper : UnityEngine.Object
	{
		private static BaseEntryPoint sCurrentEntryPoint;

		public static BaseEntryPoint CurrentEntry
		{
			get { return sCurrentEntryPoint; }
		}
		
		public static void SetCurrentEntry( BaseEntryPoint entry )
		{
			sCurrentEntryPoint = entry;
		}

		public static void SendEvent( EntryEvent eventEnum , object data )
		{
			if ( sCurrentEntryPoint == null )
				return;
			
			sCurrentEntryPoint.HandleEvent( eventEnum , data );
		}
	}
}
