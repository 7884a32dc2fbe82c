/*
 * Static shortcuts to the framework's AudioPlayer for UI sound effects and background music. Every
 * call fetches the player from GameManager again instead of caching it. Button sounds play on the
 * UI channel (1) under fixed names, and named effects default to the Common channel (2). Music can
 * be started, stopped, faded, given a volume, or queried for its current clip name.
 */
using UnityEngine;
using System;
using SyreVik.Framework;

public class UISound
{

    public const string SoundButton = "Button";
    public const string SoundButtonBack = "ButtonBack";

    #region 音樂
    /// <summary>
    /// Values are cast to int before reaching PlayAudio. Play(int, string) accepts any channel
    /// number, not only these.
    /// </summary>
    public enum EChannel {
        UI = 1,
        Common = 2,
        Custom = 3
    }
    //音樂固定載入在UIList中
    public static void Button() {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.PlayAudio((int)EChannel.UI, SoundButton);
    }

    public static void ButtonBack() {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.PlayAudio((int)EChannel.UI, SoundButtonBack);
    }

    //音樂請自行取名，並放在CommonList中
    public static void Play(string soundName) {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.PlayAudio((int)EChannel.Common, soundName);
    }

    public static void Play(int channel, string soundName) {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.PlayAudio(channel, soundName);
    }

    #endregion

    #region 背景音
    
    public static string CurrentBGM() {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        return ap.PlayingMusicClipName;
    }

    public static void StopBGM() {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.StopMusic();
    }

    public static void StartBGM(string musicName, bool inLoop = true) {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.PlayMusic(musicName, inLoop);
    }

    public static void SetMusicVolume(float inVolume) {
        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();
        ap.SetMusicVolume(inVolume);
    }

    public static void FadeOutBGM(float inDuration, Action inCallback) {

        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();

        // The stop call and the caller's callback run only after the fade-out completes. A null
        // callback is allowed.
        ap.FadeOutMusic(() => {
            GameManager.GetFramework<AudioPlayer>().StopMusic();
            if (inCallback != null) {
                inCallback();
            }
        }, inDuration);
    }

    public static void FadeInBGM(string inName) {

        AudioPlayer ap = GameManager.GetFramework<AudioPlayer>();

        // This fades out whatever music is playing over 0.2 seconds. Once the fade finishes, it
        // stops that music and starts inName looping.
        ap.FadeOutMusic(() => {
            GameManager.GetFramework<AudioPlayer>().StopMusic();
            GameManager.GetFramework<AudioPlayer>().PlayMusic(inName, true);
        }, 0.2f);
    }
    #endregion
}
