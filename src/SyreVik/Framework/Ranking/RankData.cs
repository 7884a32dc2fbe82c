/*
 * One ranking row. Compare sorts by ScoreValue from highest to lowest, and Score shows a blank for
 * 0 or the -1 empty marker.
 */
namespace SyreVik.Framework.Ranking
{

    public class RankData
	{
		public int Slot;
		public string Date;
		public int ScoreValue;

		public string Score
		{
			get
			{
				if ( ScoreValue > 0 )
					return ScoreValue.ToString();
				else
					return "";
			}
		}
		
		public static int Compare( RankData a , RankData b )
		{
			return b.ScoreValue.CompareTo( a.ScoreValue );
		}
	}

}
