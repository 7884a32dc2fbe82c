/*
 * Keeps a top-ten score table for each game type and id in PlayerPrefs, with a date key and a
 * score key for each slot from 0 to 9. GetAllRecords reads the filled slots, sorts them by score
 * from highest to lowest, and pads the list to ten with empty records (score -1). SubmitScore
 * writes into the slot of the tenth entry.
 */
using System.Collections.Generic;

namespace SyreVik.Framework.Ranking
{

	using UnityEngine;
	using System;

	public class LocalRankingManager : GameFramework
	{
		private const int RANKING_MAX_RECORD = 10;
		private const string DATE_KEY_PREFIX = "date_";
		private const string SCORE_KEY_PREFIX = "score_";
		private const string RANK_KEY_PREFIX = "rank_";
		
		public void SubmitScore( int gameType , int gameId , int score )
		{
			
			// For example, with no records the padding makes slots 9 down to 0, so entry ten is
			// slot 0; with slot 0 filled, entry ten is slot 1. Slots fill in order, and once all
			// ten are full the lowest score's slot is overwritten.
			RankData minRecord = GetAllRecords( gameType , gameId )[RANKING_MAX_RECORD - 1];

			// A negative score marks an empty slot, and a tie with the lowest score also replaces
			// it.
			if ( minRecord.ScoreValue < 0 || score >= minRecord.ScoreValue )
			{
				DateTime date = DateTimeHelper.GetLocalTime();
				
				PlayerPrefs.SetString( GetDateKey( gameType , gameId , minRecord.Slot ) ,  date.ToString( "yyyy/MM/dd" ) );
				PlayerPrefs.SetInt( GetScoreKey( gameType ,  gameId , minRecord.Slot ) , score );
				PlayerPrefs.Save();
			}
		}

		public void DebugPrintRecord()
		{
			// Only game type 0 with id 0 is printed.
			List<RankData> list = GetAllRecords( 0 , 0 );
			
			for ( int index = 0 ; index < list.Count ; index++ )
			{
				RankData rd = list[index];
				Debug.LogWarning( string.Format( "rank({0}) score = {1}, data = {2}" , index + 1 , rd.Score , rd.Date ) );
			}
		}

		public List<RankData> GetAllRecords( int gameType , int gameId )
		{
			List<RankData> records = new List<RankData>();

			for ( int i = 0 ; i < RANKING_MAX_RECORD; i++ )
			{
				if ( PlayerPrefs.HasKey( GetDateKey( gameType , gameId , i ) ) )
				{
					RankData rd = new RankData();
					rd.Slot = i;
					rd.Date = PlayerPrefs.GetString( GetDateKey( gameType , gameId , i ) );
					rd.ScoreValue =  PlayerPrefs.GetInt ( GetScoreKey( gameType ,  gameId , i ) );
					records.Add( rd );
				}
			}
			
			// Empty records are added after the sort, so they always rank below real scores.
			records.Sort( RankData.Compare );
			
			if ( records.Count < RANKING_MAX_RECORD )
			{
				int count = records.Count;
				// The unused slot numbers are taken from 9 downward, which puts the lowest free
				// slot last in the list.
				for ( int i = RANKING_MAX_RECORD - 1 ; i >= count ; i-- )
				{
					RankData emptyRecord = new RankData();
					emptyRecord.Slot = i;
					emptyRecord.Date = "";
					emptyRecord.ScoreValue = -1;
					records.Add( emptyRecord );
				}
			}
			return records;
		}

		public RankData GetBestRecord( int gameType , int gameId )
		{
			// When nothing is stored, this returns an empty record with ScoreValue -1.
			return GetAllRecords( gameType , gameId )[0];
		}

		private string GetDateKey( int gameType , int gameId , int slotIndex )
		{
			return string.Format( "{0}{1}_{2}_{3}" , DATE_KEY_PREFIX , gameType , gameId , slotIndex );
		}

		private string GetScoreKey( int gameType , int gameId , int slotIndex )
		{
			return string.Format( "{0}{1}_{2}_{3}" , SCORE_KEY_PREFIX , gameType , gameId , slotIndex );
		}

		private string GetRankKey( int level )
		{
			return RANK_KEY_PREFIX + level;
		}
	}
}
