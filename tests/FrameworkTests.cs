/*
 * Exercises the framework services through their public entries: GameManager's framework registry
 * and event queue, entry-point scene loading and transitions, the audio player, local rankings,
 * sprite collections, and the pooled message box and loading panel. Tests start from Play.Bare or
 * Play.Title, create probes with Play.Make, and advance frames with EngineHost.Step or Run, since
 * queued events and scene changes take effect only at frame end. Log output is checked with
 * Play.Logged, and saved settings through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using SyreVik.Framework;
using SyreVik.Framework.Ranking;
using SyreVik.Localization;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The framework's services from their real entries, then their rules.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Bare component used only as an event receiver whose lifetime the tests control.
        /// </summary>
        public class Probe : MonoBehaviour { }

        /// <summary>
        /// An empty framework and its subclass, used to show that lookups go by exact type.
        /// </summary>
        public class ProbeFramework : GameFramework { }

        public class SubProbeFramework : ProbeFramework { }

        /// <summary>
        /// Entry point that records each load progress value and the last transition data.
        /// SceneAt100 starts as "unset", so the test can tell it was written when progress reached
        /// 100.
        /// </summary>
        public class ProbeEntry : BaseEntryPoint
        {
            public readonly List<int> Progress = new List<int>();
            public string SceneAt100 = "unset";
            public ShowTransitionData Shown;

            protected override void OnLoadSceneProgress(int progress)
            {
                Progress.Add(progress);
                if (progress == 100)
                    SceneAt100 = EngineHost.ActiveScene;
            }

            protected override void OnShowTransition(ShowTransitionData data)
            {
                Shown = data;
            }
        }

        private static AudioPlayer Audio
        {
            get { return GameManager.GetFramework<AudioPlayer>(); }
        }

        private static string Label(GameObject button)
        {
            return button.GetComponentInChildren<Text>().text;
        }

        [Fact]
        public void GameManagerFrameworksByExactTypeEventsAtFrameEndAndOneManager()
        {
            Play.Bare();
            var probe = GameManager.GetFramework<ProbeFramework>();
            // The subclass gets its own instance. Repeated lookups, and AddFramework of a type
            // already present, return the first one.
            Assert.NotSame(probe, GameManager.GetFramework<SubProbeFramework>());
            Assert.Same(probe, GameManager.GetFramework<ProbeFramework>());
            Assert.Same(probe, GameManager.Instance.AddFramework<ProbeFramework>());

            var manager = GameManager.Instance;
            var got = new List<object>();
            Probe receiver = Play.Make<Probe>(), gone = Play.Make<Probe>();
            manager.RegisterEvent("E", receiver, got.Add);
            // SendMessage queues until the frame ends, while SendMessageImmediately delivers at
            // once, so 1 and then 2 arrive in that order.
            manager.SendMessage("E", 1);
            Assert.Empty(got);
            EngineHost.Step();
            manager.SendMessageImmediately("E", 2);
            Assert.Equal(new object[] { 1, 2 }, got);
            manager.UnRegisterEvent("E", receiver);
            // A receiver destroyed before its queued event goes out gets nothing, and a failure
            // naming the event is logged.
            manager.RegisterEvent("E", gone, got.Add);
            Object.Destroy(gone.gameObject);
            EngineHost.Step();
            manager.SendMessage("E", 3);
            EngineHost.Step();
            Assert.Equal(2, got.Count);
            Assert.True(Play.Logged("Send event failed E: event receiver may have already been destroyed."));
            Probe opener = Play.Make<Probe>(), joiner = Play.Make<Probe>();
            // A handler that registers joiner while 4 is being dispatched does not make joiner
            // receive 4. After joiner is removed, 5 is added once, giving 1, 2, 4, 5.
            manager.RegisterEvent("G", opener, _ => manager.RegisterEvent("G", joiner, got.Add));
            manager.RegisterEvent("G", receiver, got.Add);
            manager.SendMessageImmediately("G", 4);
            manager.UnRegisterEvent("G", joiner);
            manager.SendMessage("G", 5);
            EngineHost.Step();
            Assert.Equal(new object[] { 1, 2, 4, 5 }, got);
            // A second GameManager destroys itself by the next frame, and the first stays the
            // Instance.
            var second = new GameObject("Second");
            second.AddComponent<GameManager>();
            EngineHost.Step();
            Assert.True(second == null && manager == GameManager.Instance);
        }

        [Fact]
        public void EntryPointCountsAsyncLoadTo100AndRelaysTransitions()
        {
            Play.Bare();
            var entry = Play.Make<ProbeEntry>();
            var data = new ShowTransitionData { IsEnter = false };
            // Transition data reaches the entry point as the same object.
            EntryPointHelper.SendEvent(EntryEvent.UI_SHOW_TRANSITION, data);
            Assert.Same(data, entry.Shown);
            // The async load reports each progress value from 1 to 100 exactly once. At 100 the
            // new scene is not yet active, and it is Title after three seconds.
            EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE_ASYNC, Scenes.Title);
            EngineHost.Run(3f);
            Assert.Equal(Enumerable.Range(1, 100), entry.Progress);
            Assert.Null(entry.SceneAt100);
            Assert.Equal(Scenes.Title, EngineHost.ActiveScene);
        }

        [Fact]
        public void EntryPointLoadsAtFrameEndAndDropsBadOrOrphanEvents()
        {
            Play.Bare();
            Play.Make<ProbeEntry>();
            // An argument that is not a scene throws at once. A valid scene change waits for the
            // end of the frame.
            Assert.Throws<InvalidCastException>(() => EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, 1));
            EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, Scenes.Game);
            Assert.Null(EngineHost.ActiveScene);
            EngineHost.Step();
            Assert.Equal(Scenes.Game, EngineHost.ActiveScene);

            var next = Play.Make<ProbeEntry>();
            // With the scene's own GameEntryPoint destroyed, events go to the remaining probe.
            // Once that is gone too, a scene request has no receiver and the scene stays Game.
            Object.Destroy(Object.FindObjectOfType<GameEntryPoint>());
            EngineHost.Step();
            var data = new ShowTransitionData();
            EntryPointHelper.SendEvent(EntryEvent.UI_SHOW_TRANSITION, data);
            Assert.Same(data, next.Shown);
            Object.Destroy(next);
            EngineHost.Step();
            EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, Scenes.Title);
            EngineHost.Step();
            Assert.Equal(Scenes.Game, EngineHost.ActiveScene);
        }

        [Fact]
        public void AudioChannelsMusicFadeAndMuteFlags()
        {
            Play.Title();
            UISound.Button();
            UISound.Play(3, UISound.SoundButtonBack);
            // Two sounds leave four pooled sound sources. Later, a muted play on channel 6 adds
            // none.
            Assert.Equal(4, Audio.SoundAudioSources.Count);
            UISound.StopBGM();
            UISound.StartBGM("game_bgm", false);
            Audio.MusicAudioSource.clip = new AudioClip();
            // Pausing sets pitch to 0. Asking for title music then keeps game_bgm as the current
            // track and restores pitch 1.
            Audio.PauseMusic(true);
            Assert.Equal(0f, Audio.MusicAudioSource.pitch);
            UISound.StartBGM("title_bgm");
            Assert.Equal(("game_bgm", 1f), (UISound.CurrentBGM(), Audio.MusicAudioSource.pitch));

            var faded = false;
            UISound.SetMusicVolume(1f);
            // Right after a 0.1 s fade starts from volume 1, the volume reads 0.5. It reaches 0 by
            // 0.15 s, but the callback and the stop come only by 0.4 s.
            UISound.FadeOutBGM(0.1f, () => faded = true);
            Assert.Equal(0.5f, Audio.MusicAudioSource.volume);
            EngineHost.Run(0.15f);
            Assert.Equal((0f, false), (Audio.MusicAudioSource.volume, faded));
            EngineHost.Run(0.25f);
            Assert.True(faded && !Audio.MusicAudioSource.isPlaying);

            // Mute flags apply to every source and are saved in PlayerPrefs, so they survive
            // destroying the GameManager. IsSoundMute reads the saved value back.
            Audio.IsMusicMute = Audio.IsSoundMute = true;
            Assert.True(Audio.MusicAudioSource.mute && Audio.SoundAudioSources.All(s => s.mute));
            Assert.Equal(1, PlayerPrefs.GetInt("SETTING_KEY_MUSIC_MUTE"));
            Audio.PlayAudio(6, UISound.SoundButton);
            Assert.Equal(4, Audio.SoundAudioSources.Count);
            Object.Destroy(GameManager.Instance.gameObject);
            EngineHost.Step();
            Assert.True(Audio.MusicAudioSource.mute);
            PlayerPrefs.SetInt("SETTING_KEY_SOUND_MUTE", 0);
            Assert.False(Audio.IsSoundMute);
            Audio.IsMusicMute = false;
            Assert.False(Audio.MusicAudioSource.mute);
        }

        [Fact]
        public void RankingKeepsTheTenBestPerTypeAndIdTiesReplaceTheLowest()
        {
            Play.Bare();
            var ranking = GameManager.GetFramework<LocalRankingManager>();
            // An empty board returns records whose Score strings are empty.
            Assert.All(ranking.GetAllRecords(0, 0), r => Assert.Equal("", r.Score));
            // Twelve scores leave the ten best in descending order, and id 1 keeps a separate
            // board.
            foreach (int score in new[] { 50, 10, 80, 30, 100, 20, 70, 60, 40, 90, 5, 95 })
                ranking.SubmitScore(0, 0, score);
            ranking.SubmitScore(0, 1, 7);
            Assert.Equal(new[] { 100, 95, 90, 80, 70, 60, 50, 40, 30, 20 }, ranking.GetAllRecords(0, 0).Select(r => r.ScoreValue));
            var best = ranking.GetBestRecord(0, 0);
            // The best record's date is today's date as yyyy/MM/dd.
            Assert.Equal(("100", DateTime.Now.ToString("yyyy/MM/dd")), (best.Score, best.Date));
            Assert.Equal(7, ranking.GetBestRecord(0, 1).ScoreValue);
            ranking.DebugPrintRecord();
            Assert.True(Play.Logged("rank(10) score = 20, data = "));

            // The lowest record's date is saved under date_0_0_ plus its slot. Marking it "old"
            // shows that 19, below the lowest 20, is rejected, while a tie at 20 overwrites that
            // slot.
            var lowest = "date_0_0_" + ranking.GetAllRecords(0, 0)[9].Slot;
            PlayerPrefs.SetString(lowest, "old");
            ranking.SubmitScore(0, 0, 19);
            Assert.Equal("old", PlayerPrefs.GetString(lowest));
            ranking.SubmitScore(0, 0, 20);
            Assert.NotEqual("old", PlayerPrefs.GetString(lowest));
        }

        [Fact]
        public void SpriteCollectionsLoadOnAMissAndPreloadAsync()
        {
            Play.Bare();
            var sprites = GameManager.GetFramework<SpriteCollectionManager>();
            var image = Play.Make<Image>();
            // A sprite from an unloaded collection loads that collection once and parents it under
            // the manager. An unknown collection returns null and logs the failed path.
            image.SetSprite("BoardSpriteCollection", "cat_4");
            Assert.Equal("cat_4", image.sprite.name);
            Assert.Same(sprites.GetCollection("BoardSpriteCollection"), sprites.Collections.Single());
            Assert.Same(sprites.transform, sprites.Collections[0].transform.parent);
            Assert.Null(sprites.GetSprite("NoSuchCollection", "cat_4"));
            Assert.True(Play.Logged("Load SpriteCollections/NoSuchCollection failed."));

            Play.Bare();
            sprites = GameManager.GetFramework<SpriteCollectionManager>();
            var done = 0;
            // Preload finishes asynchronously: the callback runs within 0.1 s rather than during
            // the call. Later lookups reuse the single loaded collection.
            sprites.PreloadCollection(new[] { "BoardSpriteCollection" }, () => done++);
            Assert.Equal(0, done);
            EngineHost.Run(0.1f);
            Assert.Equal(1, done);
            Assert.Equal("cat_2", sprites.GetSprite("BoardSpriteCollection", "cat_2").name);
            Assert.Single(sprites.Collections);
        }

        [Fact]
        public void MessageBoxOkConfirmAndInputFromOnePool()
        {
            var session = Play.Title();
            var shown = 0;
            GameManager.Instance.RegisterEvent(MessageBox.EventMessageBoxShow, Play.Make<Probe>(), _ => shown++);
            string said = null;
            // All three kinds of message share one pooled box, which is the top open panel. The
            // show event arrives once within 0.4 s.
            var box = MessageBox.ShowMessage("Title", "Hello", () => said = "ok");
            var closed = 0;
            box.SetOnCloseCallback(() => closed++);
            Assert.Same(box, Session.OpenPanels()[0]);
            EngineHost.Run(0.4f);
            Assert.Equal(1, shown);
            // OK runs its callback and closes the box.
            session.Click("OkButton");
            Assert.Equal("ok", said);
            Assert.Null(Play.Panel<MessageBox>());

            bool? answer = null;
            // Custom button labels are used. The close callback set earlier has run only once by
            // now, despite two closes.
            MessageBox.ShowConfirmMessage("", "Sure?", "Yes", "No", a => answer = a);
            Assert.Equal("No", Label(box.CancelButton));
            session.Click("ConfirmButton");
            Assert.True(answer);
            Assert.Equal(1, closed);
            // After a language switch, the confirm call without labels shows the localized
            // BUTTON_CANCEL text. The language is switched again in finally.
            WelviraLocalization.instance.ChangeToNextLanguage();
            try
            {
                Assert.Same(box, MessageBox.ShowConfirmMessage("", "Sure?", a => answer = a));
                Assert.Equal(WelviraLocalization.Localize("BUTTON_CANCEL"), Label(box.CancelButton));
            }
            finally
            {
                WelviraLocalization.instance.ChangeToNextLanguage();
            }
            session.Click("CancelButton");
            Assert.False(answer);

            var typed = new List<string>();
            // Typed text is passed on confirm, the input is cleared on reopening, and cancel
            // passes null.
            MessageBox.ShowInputMessage("", "Name?", typed.Add);
            box.Input.text = "Tama";
            session.Click("ConfirmButton");
            MessageBox.ShowInputMessage("", "Name?", typed.Add);
            Assert.Equal("", box.Input.text);
            session.Click("CancelButton");
            Assert.Equal(new[] { "Tama", null }, typed);
        }

        [Fact]
        public void LoadingPanelOpensOnTopClosesAndCloseAloneMakesNothing()
        {
            Play.Title();
            // Closing with nothing open creates no panel. Opening over a credit panel puts loading
            // on top with a higher sorting order, and closing it shows the credit panel again.
            LoadingPanel.Close();
            Assert.Null(Object.FindObjectOfType<LoadingPanel>());
            LoadingPanel.Open();
            CanvasControl.Instance.ShowPanel<CreditPanel>(CreditPanel.Name);
            LoadingPanel.Open();
            var open = Session.OpenPanels();
            Assert.IsType<LoadingPanel>(open[0]);
            Assert.True(open[0].GetComponent<Canvas>().sortingOrder > open[1].GetComponent<Canvas>().sortingOrder);
            LoadingPanel.Close();
            Assert.IsType<CreditPanel>(Session.OpenPanels()[0]);
        }
    }
}
