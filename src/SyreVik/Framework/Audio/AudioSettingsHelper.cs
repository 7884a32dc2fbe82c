/*
 * Persists the music and sound mute flags in PlayerPrefs as 1 or 0. Each getter rereads the stored
 * int, so a missing key gives 0 and reads as false. The backing fields only mirror the last read
 * or write.
 */
namespace SyreVik.Framework.Audio
{

    using UnityEngine;

	public class AudioSettingsHelper
	{
		private const string SETTING_KEY_MUSIC_MUTE = "SETTING_KEY_MUSIC_MUTE";
		private const string SETTING_KEY_SOUND_MUTE = "SETTING_KEY_SOUND_MUTE";

		private bool mIsMusicMute;
		public bool IsMusicMute
		{
			get
			{
				int music = PlayerPrefs.GetInt( SETTING_KEY_MUSIC_MUTE );
				mIsMusicMute = music > 0;
				return mIsMusicMute;
			}
			set
			{
				mIsMusicMute = value;
				PlayerPrefs.SetInt( SETTING_KEY_MUSIC_MUTE , value ? 1 : 0 );
			}
		}

		private bool mIsSoundMute;
		public bool IsSoundMute
		{
			get
			{
				int sound = PlayerPrefs.GetInt( SETTING_KEY_SOUND_MUTE );
				mIsSoundMute = sound > 0;
				return mIsSoundMute;
			}
			set
			{
				mIsSoundMute = value;
				PlayerPrefs.SetInt( SETTING_KEY_SOUND_MUTE , value ? 1 : 0 );
			}
		}
	}
}
