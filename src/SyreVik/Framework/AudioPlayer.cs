/*
 * Plays music on one AudioSource and sound effects on a list of channels that grows on demand; all
 * of them are children of this object, along with its own AudioListener. Clips load from Resources
 * under "Sounds/" or "BGM/" on first use and are cached by bare name in one dictionary shared by
 * both kinds. Mute flags sit in a static settings helper shared by every player, and setting them
 * persists the value and reapplies it to the sources. Stepped fade-outs run on this object's
 * AlarmTimer, and each scene load calls StopTimer on that same timer.
 */
using System.Collections.Generic;

namespace SyreVik.Framework
{
	using UnityEngine;
	using Util;

	public class AudioPlayer : GameFramework
	{
		public delegate void EventCallback();

		public string PlayingMusicClipName { get; private set; }

        // Used sound channel
        public List<AudioSource> SoundAudioSources;
		public AudioSource MusicAudioSource;

		private Dictionary<string , AudioClip> mAudioClips;
	    private static Audio.AudioSettingsHelper sAudioSettingsHelper;
	    private EventCallback mFadeOutCB = null;
	    private AudioListener _audioListener;

	    public bool IsSoundMute
	    {
		    get { return sAudioSettingsHelper.IsSoundMute; }
		    set 
		    { 
			    sAudioSettingsHelper.IsSoundMute = value; 
			    UpdateAudioSetting();
		    }
	    }

	    public bool IsMusicMute
	    {
		    get { return sAudioSettingsHelper.IsMusicMute; }
		    set 
		    { 
			    sAudioSettingsHelper.IsMusicMute = value; 
			    UpdateAudioSetting();
		    }
	    }

		void Awake()
		{
			SoundAudioSources = new List<AudioSource>();
            
            // 載入場景後，停止 AlarmTimer
	        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
			
			// Create music audio source
			GameObject musicObj = new GameObject( "MusicAudioSource" );
			musicObj.transform.parent = transform;
			MusicAudioSource = musicObj.AddComponent<AudioSource>();

			mAudioClips = new Dictionary<string, AudioClip>();

		    if ( sAudioSettingsHelper == null )
		    { 
			    sAudioSettingsHelper = new Audio.AudioSettingsHelper();
		    }
		    // Every new player applies the shared mute flags to its own music source.
		    UpdateAudioSetting();

		    // This needs Camera.main to exist when the player wakes.
		    transform.position = Camera.main.transform.position;

		    if ( _audioListener == null )
		    {
			    GameObject listenerObj = new GameObject( "AudioListener" );
			    _audioListener = listenerObj.AddComponent<AudioListener>();
			    _audioListener.transform.parent = transform;
		    }
		}

		void OnDestroy()
		{
			UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		}

		protected void OnSceneLoaded( UnityEngine.SceneManagement.Scene scene , UnityEngine.SceneManagement.LoadSceneMode mode )
		{
            AlarmTimer.GetTimer( gameObject ).StopTimer();
		}

		private void NewSoundChannel()
		{
			// Channels are named by index, so the first one created is SoundAudioSource_0.
			GameObject soundObj = new GameObject( "SoundAudioSource_" + SoundAudioSources.Count );
			soundObj.transform.parent = transform;
			SoundAudioSources.Add( soundObj.AddComponent<AudioSource>() );
		}

	    /// <summary>
	    /// The flags are read from PlayerPrefs and then written back through MuteMusic and
	    /// MuteSound, which also apply them to the sources. Channels created later start unmuted,
	    /// but PlayAudio returns before playing anything while the sound flag is set.
	    /// </summary>
	    private void UpdateAudioSetting()
	    {
		    MuteMusic( sAudioSettingsHelper.IsMusicMute );
		    MuteSound( sAudioSettingsHelper.IsSoundMute );
	    }

        public bool IsAudioPlaying( int channel )
        {
	        bool ret = false;
	        
	        // A channel that does not exist yet reports false instead of creating a channel.
	        if ( channel < SoundAudioSources.Count )
	        {
		        ret = SoundAudioSources[channel].isPlaying;
	        }

	        return ret;
        }

		public void PlayAudio( string audioClipName )
		{
			PlayAudio( 0 , audioClipName );
		}

		public void PlayAudio( int channel , string audioClipName )
		{
		    if ( sAudioSettingsHelper.IsSoundMute )
		        return;
		    
		    // Missing channels are created up to the requested one; for example, channel 2 with no
		    // channels yet creates channels 0, 1 and 2.
		    while ( channel >= SoundAudioSources.Count )
			    NewSoundChannel();

		    // The channel's pitch is reset to normal speed before every play.
		    SetAudioPlaybackSpeed( channel , 1f );
            
			// Cache audio clip
			AudioClip clip = null; 
			mAudioClips.TryGetValue( audioClipName , out clip );
			if ( clip == null )
			{
				clip = Resources.Load("Sounds/"+audioClipName) as AudioClip;
				// A clip that fails to load is not cached, so it is looked up again on the next
				// call.
				if ( clip != null )
				{
					mAudioClips.Add(audioClipName,clip);
				}
			}

			if ( SoundAudioSources[channel] != null )
            {
				SoundAudioSources[channel].clip = clip;
                // PlayOneShot lets repeated plays on the same channel overlap instead of
                // restarting.
                SoundAudioSources[channel].PlayOneShot( clip );
            }
		}

		private void MuteSound( bool mute )
		{
			sAudioSettingsHelper.IsSoundMute = mute;
			foreach ( AudioSource soundAudioSource in SoundAudioSources )
			{
				soundAudioSource.mute = mute;
			}
		}

		public void PlayMusic(string audioClipName, bool loop)
		{
            MusicAudioSource.pitch = 1f;
		    // The pitch reset happens before this check, so a call made while music is playing
		    // only restores pitch and keeps the current clip even when another name is given.
		    if ( MusicAudioSource.isPlaying )
		        return;
            MusicAudioSource.volume = 1f;
			AudioClip clip = null; 
			mAudioClips.TryGetValue( audioClipName , out clip );
			if ( clip == null )
			{
				clip = Resources.Load("BGM/"+audioClipName) as AudioClip;
				if ( clip != null )
                	mAudioClips.Add(audioClipName,clip);
			}
		
			MusicAudioSource.clip = clip;
			MusicAudioSource.loop = loop;
			MusicAudioSource.Play();
			PlayingMusicClipName = audioClipName;
		}

		public void PauseMusic(bool pause)
		{
		    // Pausing sets the pitch to 0 rather than calling Pause, and the clip keeps its place.
		    MusicAudioSource.pitch = pause ?  0 : 1;
		}

		public void StopMusic()
		{
			MusicAudioSource.Stop();
			MusicAudioSource.clip = null;
		}

		public void StopAudio( int channel )
		{
			if ( channel >= SoundAudioSources.Count )
				return;
			
			SoundAudioSources[channel].Stop();
		}

		private void MuteMusic( bool mute )
		{
		    sAudioSettingsHelper.IsMusicMute = mute;
			MusicAudioSource.mute = mute;
		}

		public void SetMusicVolume( float volume )
		{
			MusicAudioSource.volume = volume;
		}

		public void SetAudioPlaybackSpeed( int channel , float speed )
		{
			if ( channel >= SoundAudioSources.Count )
				return;
			
			if ( SoundAudioSources[channel] != null )
            {
                SoundAudioSources[channel].pitch = speed;
            }
		}
         
        public void FadeOutMusic( EventCallback fadeoutCB , float inDuration = 0.2f )
		{
			// The callback is kept in a field, so a later fade replaces it, and the overload
			// without a callback fires whatever callback is still stored.
			mFadeOutCB = fadeoutCB;
			FadeOutMusic( inDuration );
		}
        
		/// <summary>
		/// Each step lowers the volume by 0.5 and schedules the next step; for example, from 1.0
		/// the volume goes to 0.5, then to 0, and the third call fires the callback after
		/// inDuration plus 0.2 seconds.
		/// </summary>
		public void FadeOutMusic( float inDuration = 0.2f )
		{
		    if ( MusicAudioSource.volume > 0 )
		    {

			    if ( MusicAudioSource.volume - 0.5f < 0 )
			    {
                    MusicAudioSource.volume = 0;
			    }
			    else
			    {
                    MusicAudioSource.volume = MusicAudioSource.volume - 0.5f;
			    }

				AlarmTimer.GetTimer( gameObject ).StartTimer( inDuration ,
					delegate()  
					{ FadeOutMusic( 0.2f ); } );
		    }
			else
			{
				if ( mFadeOutCB != null )
					mFadeOutCB();

				// The callback is cleared after firing, so it runs once.
				mFadeOutCB = null;
			}
		}

		public void SetAudioListenerActive( bool inActive )
		{
			if ( _audioListener != null )
				_audioListener.gameObject.SetActive( inActive );
		}

	}

}
