/*
 * Drives the title and game scenes through Play's session commands (clicks, keys, swipes, waits)
 * and engine steps, then checks the board, panels, HUD labels, audio, stored prefs and log lines.
 * Most tests start from Play.Game and overwrite the board with Play.SetBoard to get a known
 * layout. They read it back with Play.Board as rows of cell values, where 0 is an empty cell and
 * board[row][column] indexes it. FillToDeadBoard is the shared way to reach the out-of-moves
 * state, so the continue, result, ad and rating checks all build on that same board.
 */
using System.Linq;
using Meow2048.Plugins;
using Player;
using SyreVik.Framework;
using SyreVik.Framework.Ranking;
using SyreVik.Localization;
using SyreVik.Notification;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start and the game scene's features, driven with the player's own input.
    /// </summary>
    public class GameSceneTests
    {
        /// <summary>
        /// Sliding right turns row 0 into 0,8,16,32, which leaves only cell [0][0] empty. The 2 or
        /// 4 spawned there sits next to 8 and 16, and no row or column of the other cells holds two
        /// equal neighbours, so the full board has no move left.
        /// </summary>
        private static readonly int[][] OneMoveFromDead =
        {
            new[] { 8, 16, 32, 0 },
            new[] { 16, 32, 64, 128 },
            new[] { 32, 64, 128, 256 },
            new[] { 64, 128, 256, 512 }
        };

        private static string Label<T>(string name) where T : BaseUiPanel
        {
            // First throws if the panel has no Text child with that name, so a renamed label fails
            // the test instead of reading as empty.
            return Play.Panel<T>().GetComponentsInChildren<Text>().First(t => t.name == name).text;
        }

        private static AudioPlayer Audio
        {
            get { return GameManager.GetFramework<AudioPlayer>(); }
        }

        /// <summary>
        /// Swipes right on OneMoveFromDead: the new block fills the board and no move is left.
        /// </summary>
        private static void FillToDeadBoard(Session session)
        {
            Play.SetBoard(OneMoveFromDead);
            // SetBoard alone leaves [0][0] empty; the board is full only after this swipe's spawn.
            session.Execute("swipe right");
        }

        [Fact]
        public void StartOpensTheMenuWithMusicAdsAnalyticsAndTheReminder()
        {
            Play.Title();

            Assert.NotNull(Play.Panel<TitlePanel>());
            Assert.Equal("title_bgm", Audio.PlayingMusicClipName);
            Assert.True(PlatformPlugins.IsReawrdedVideoReady());
            Assert.True(Play.Logged("Flurry session started"));
            // The regular reminder must already hold this interval and the localized
            // NOTIFICATION_MSG text as soon as the title opens.
            Assert.Equal(172800, LocalNotificationManager.NotificationInstance.RegularNotificationTime);
            Assert.Equal(WelviraLocalization.Localize("NOTIFICATION_MSG"), LocalNotificationManager.NotificationInstance.RegularNotificationMsg);
        }

        [Fact]
        public void StartButtonFadesOutThenLoadsTheGameScene()
        {
            Session session = Play.Title();
            Assert.True(session.Click("StartButton"));
            // One step after the click the title scene is still active, so the load waits on the
            // fade. A second of frames later the game scene is active.
            EngineHost.Step();
            Assert.Equal(Scenes.Title, EngineHost.ActiveScene);

            EngineHost.Run(1f);
            Assert.Equal(Scenes.Game, EngineHost.ActiveScene);
        }

        [Fact]
        public void NewGameHasTwoSpawnedBlocksMusicAndTheStoredBestOnTheHud()
        {
            Session session = Play.Title();
            // The best score is stored before StartButton, so the game scene shows 300 in the HUD
            // when it loads.
            PlayerPrefs.SetInt("KEY_INT_BEST_SCORE", 300);
            session.Execute("click StartButton");
            EngineHost.Run(1f);

            int[] values = Play.Board().SelectMany(r => r).Where(v => v != 0).ToArray();
            Assert.Equal(2, values.Length);
            // Spawned blocks are only ever 2 or 4.
            Assert.All(values, v => Assert.Contains(v, new[] { 2, 4 }));
            Assert.Equal("game_bgm", Audio.PlayingMusicClipName);
            Assert.Equal("0", Label<GameHudPanel>("ScoreLabel"));
            Assert.Equal("300", Label<GameHudPanel>("BestScoreLabel"));
        }

        [Fact]
        public void SwipeSlidesBlocksToTheWallAndAShortDragDoesNothing()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 0, 0, 0, 2 }, new[] { 0, 0, 0, 0 }, new[] { 0, 4, 0, 0 }, new[] { 0, 0, 0, 0 });
            // A 40-pixel drag to the left, from x 540 to 500, then released, counts as no move:
            // the block count stays 2, which also shows that nothing spawned.
            EngineHost.SetMouse(new Vector2(540, 960), true);
            EngineHost.Run(0.1f);
            EngineHost.SetMouse(new Vector2(500, 960), true);
            EngineHost.Run(0.1f);
            EngineHost.SetMouse(new Vector2(500, 960), false);
            EngineHost.Run(1f);
            Assert.Equal(2, Play.Board().SelectMany(r => r).Count(v => v != 0));

            session.Execute("swipe left");

            int[][] board = Play.Board();
            Assert.Equal(2, board[0][0]);
            Assert.Equal(4, board[2][0]);
            // The 2 and the 4 reach column 0 in their rows, and the move spawns one block: 2 + 1 =
            // 3.
            Assert.Equal(3, board.SelectMany(r => r).Count(v => v != 0));
        }

        [Fact]
        public void BlocksSlideAndMergeInEachDirection()
        {
            Session session = Play.Game();
            (string key, int row, int column)[] cases =
            {
                ("LeftArrow", 1, 0), ("RightArrow", 1, 3), ("UpArrow", 0, 1), ("DownArrow", 3, 1)
            };
            // Each case resets the board. The 2 2 pair in row 1, together with the 2 under it in
            // column 1, makes each arrow produce a 4 against its wall: Left at [1][0], Right at
            // [1][3], Up at [0][1], Down at [3][1].
            foreach ((string key, int row, int column) in cases)
            {
                Play.SetBoard(new[] { 0, 0, 0, 0 }, new[] { 0, 2, 2, 0 }, new[] { 0, 2, 0, 0 }, new[] { 0, 0, 0, 0 });
                session.Execute("key " + key);
                Assert.Equal(4, Play.Board()[row][column]);
            }
        }

        [Fact]
        public void EachBlockMergesOncePerMoveAnd8192NeverMerges()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 2, 2, 2, 2 }, new[] { 2, 2, 4, 0 }, new[] { 8192, 8192, 0, 0 }, new[] { 0, 0, 0, 0 });
            // Row 0 (2 2 2 2) becomes 4 4 0 0, not 8. Row 1 (2 2 4) becomes 4 4, because a 4 just
            // made by a merge does not merge again with the 4 beside it in the same move. The 8192
            // pair stays apart.
            session.Execute("key LeftArrow");

            int[][] board = Play.Board();
            Assert.Equal(new[] { 4, 4, 0, 0 }, board[0]);
            Assert.Equal(new[] { 4, 4 }, board[1].Take(2));
            Assert.Equal(new[] { 8192, 8192 }, board[2].Take(2));
            // Six blocks remain after merging, plus one spawn, gives 7.
            Assert.Equal(7, board.SelectMany(r => r).Count(v => v != 0));

            session.Execute("key LeftArrow");
            // On the next move the two 4s in row 0 are free to merge into 8.
            Assert.Equal(new[] { 8, 0, 0, 0 }, Play.Board()[0]);
        }

        [Fact]
        public void AMoveThatChangesNothingSpawnsNothing()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 2, 0, 0, 0 }, new[] { 4, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            session.Execute("key LeftArrow");

            // Both blocks already touch the left wall, so the move changes nothing and no third
            // block appears.
            Assert.Equal(2, Play.Board().SelectMany(r => r).Count(v => v != 0));
        }

        [Fact]
        public void MergesAddTheNewValueToTheScoreAndTheBestIsKeptAtTheRoundsEndOnly()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 2, 2, 4, 4 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            session.Execute("key LeftArrow");

            // Merging 2+2 and 4+4 adds the new values 4 and 8, so the score is 12. The HUD best
            // follows the score at once, while the stored best stays 0.
            Assert.Equal("12", Label<GameHudPanel>("ScoreLabel"));
            Assert.Equal("12", Label<GameHudPanel>("BestScoreLabel"));
            Assert.Equal(0, PlayerPrefs.GetInt("KEY_INT_BEST_SCORE"));

            FillToDeadBoard(session);
            session.Execute("click CancelButton");
            // Cancelling the continue offer ends the round, and only then is 12 written under
            // KEY_INT_BEST_SCORE.
            Assert.Equal(12, PlayerPrefs.GetInt("KEY_INT_BEST_SCORE"));
        }

        [Fact]
        public void NKeyStartsANewBoard()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 8 });
            session.Execute("key N");
            int[] values = Play.Board().SelectMany(r => r).Where(v => v != 0).ToArray();
            Assert.Equal(2, values.Length);
            // The lone 8 is gone, and since spawns are only 2 or 4, the two blocks must come from
            // a fresh board.
            Assert.DoesNotContain(8, values);
        }

        [Fact]
        public void ANewBestTileFrom512OpensBingoAndPausesTheBoardUntilResume()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 256, 256, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 2, 0, 0, 0 });
            // 256+256 makes a 512, the first tile of that size, which opens BingoPanel with the
            // cat_512 and 512 sprites and the BINGO_512 text.
            session.Execute("swipe left");

            BingoPanel bingo = Play.Panel<BingoPanel>();
            Assert.NotNull(bingo);
            Assert.Equal("cat_512", bingo.BlockImage.sprite.name);
            Assert.Equal("512", bingo.NumberImage.sprite.name);
            Assert.Equal(WelviraLocalization.Localize("BINGO_512"), bingo.BingoText.text);
            int[][] paused = Play.Board();
            // While the panel is up, a swipe leaves the board exactly as it was.
            session.Execute("swipe right");
            Assert.Equal(paused, Play.Board());

            session.Execute("click ResumeButton");
            Assert.Null(Play.Panel<BingoPanel>());
            // The merging swipe's touch lock waits for a release seen while the board runs.
            session.Execute("swipe right");
            session.Execute("swipe right");
            // The 512 and the 2 in column 0 can both slide right, so a swipe the board accepts
            // must change it.
            Assert.NotEqual(paused, Play.Board());
        }

        [Fact]
        public void OutOfMovesOffersTheVideoOnceAndItClearsTheThreeSmallestBlocks()
        {
            Session session = Play.Game();
            FillToDeadBoard(session);
            // The first dead board of a round offers ContinuePanel with its video button shown.
            Assert.NotNull(Play.Panel<ContinuePanel>());
            Assert.True(Play.Panel<ContinuePanel>().VideoButton.activeSelf);

            session.Execute("click VideoButton");
            // After the reward the three smallest blocks go: the spawned 2 or 4, the 8 and one of
            // the two 16s. That leaves 16 - 3 = 13 blocks, none below 8.
            session.Execute("wait 1");
            int[] left = Play.Board().SelectMany(r => r).Where(v => v != 0).ToArray();
            Assert.Equal(13, left.Length);
            Assert.DoesNotContain(8, left);
            Assert.DoesNotContain(left, v => v < 8);
            Assert.Null(Play.Panel<ContinuePanel>());

            // A second dead board in the same round skips the offer and goes straight to
            // ResultPanel.
            FillToDeadBoard(session);
            Assert.Null(Play.Panel<ContinuePanel>());
            Assert.NotNull(Play.Panel<ResultPanel>());
        }

        [Fact]
        public void AFullBoardWithAnEqualNeighbourPairIsNotDead()
        {
            Session session = Play.Game();
            // Row 3 starts with a 32 under row 2's 32. After the swipe fills [0][0] the board
            // holds 16 blocks but still has a vertical merge, so neither ContinuePanel nor
            // ResultPanel opens.
            Play.SetBoard(OneMoveFromDead[0], OneMoveFromDead[1], OneMoveFromDead[2], new[] { 32, 128, 256, 512 });
            session.Execute("swipe right");

            Assert.Equal(16, Play.Board().SelectMany(r => r).Count(v => v != 0));
            Assert.Null(Play.Panel<ContinuePanel>());
            Assert.Null(Play.Panel<ResultPanel>());
        }

        [Fact]
        public void ContinueCancelOrAVideoClosedEarlyShowsTheResultAndFreeContinueSkipsTheVideo()
        {
            Session session = Play.Game();
            FillToDeadBoard(session);
            session.Execute("click CancelButton");
            Assert.NotNull(Play.Panel<ResultPanel>());

            session.Execute("click RestartButton");
            FillToDeadBoard(session);
            // When the video is closed before its reward, the result opens and nothing is cleared:
            // all 16 blocks stay.
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.CloseBeforeReward = true;
            session.Execute("click VideoButton");
            Assert.NotNull(Play.Panel<ResultPanel>());
            Assert.Equal(16, Play.Board().SelectMany(r => r).Count(v => v != 0));

            // With free continue enabled, the offer hides the video button. ContinueFreeButton
            // then clears the three smallest blocks just as the video does: 16 - 3 = 13.
            PlayerInfo.SetContinueFreeEnable(true);
            session.Execute("click RestartButton");
            FillToDeadBoard(session);
            Assert.False(Play.Panel<ContinuePanel>().VideoButton.activeSelf);
            session.Execute("click ContinueFreeButton");
            session.Execute("wait 1");
            Assert.Equal(13, Play.Board().SelectMany(r => r).Count(v => v != 0));

            session.Execute("key N");
            FillToDeadBoard(session);
            // Click's result is not asserted here. Pressing N right after must still leave a fresh
            // two-block board and no engine exception.
            session.Click("ContinueFreeButton");
            session.Execute("key N");
            Assert.Equal(2, Play.Board().SelectMany(r => r).Count(v => v != 0));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheFirstFullBoardRequestsAnInterstitialThatTheResultShowsAndPauseShowsTheBanner()
        {
            Session session = Play.Game();
            session.Execute("click PauseButton");
            // Pause shows the banner and resume hides it, so the last banner line logged must be
            // the hide.
            Assert.True(Play.Logged("Banner shown"));
            session.Execute("click ResumeButton");
            Assert.Equal("Device: Banner hidden", EngineHost.Logs.Last(l => l.Contains("Banner")));

            FillToDeadBoard(session);
            // The first dead board logs exactly one interstitial request, and the result opened by
            // Cancel shows it.
            Assert.Single(EngineHost.Logs, l => l.Contains("RequestInterstitialAd"));
            session.Execute("click CancelButton");
            Assert.True(Play.Logged("Interstitial shown"));
        }

        [Fact]
        public void TheThirdResultOpensTheRatingPanelInsteadOfTheAd()
        {
            Session session = Play.Game();
            // With RC preset to 2, this result is the third, which opens RequestRatePanel and
            // shows no interstitial.
            PlayerPrefs.SetInt("RC", 2);
            FillToDeadBoard(session);
            session.Execute("click CancelButton");

            Assert.NotNull(Play.Panel<RequestRatePanel>());
            Assert.False(Play.Logged("Interstitial shown"));
        }

        [Fact]
        public void ResultShowsScoresAndBestTileEntersTheRankingAndRestarts()
        {
            Session session = Play.Game();
            Play.SetBoard(new[] { 32, 32, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            // 32+32 gives a score of 64 and a best tile of 64. The dead board that follows holds a
            // 512 placed by SetBoard, yet the result shows cat_64, so the best tile is not read
            // off the board's contents.
            session.Execute("key LeftArrow");
            FillToDeadBoard(session);
            session.Execute("click CancelButton");

            ResultPanel result = Play.Panel<ResultPanel>();
            Assert.Equal("64", result.ScoreLabel.text);
            Assert.Equal("64", result.BestScoreLabel.text);
            Assert.Equal("cat_64", result.BestBlockImage.sprite.name);
            Assert.Equal("64", result.BestNumberImage.sprite.name);
            // The number image is sized to its sprite texture's width.
            Assert.Equal(result.BestNumberImage.sprite.texture.width, result.BestNumberImage.rectTransform.sizeDelta.x);
            // The score of 64 is also recorded as the best local ranking record at 0, 0.
            Assert.Equal(64, GameManager.GetFramework<LocalRankingManager>().GetBestRecord(0, 0).ScoreValue);

            session.Execute("click RestartButton");
            Assert.Null(Play.Panel<ResultPanel>());
            Assert.Equal(2, Play.Board().SelectMany(r => r).Count(v => v != 0));
            Assert.Equal("0", Label<GameHudPanel>("ScoreLabel"));
        }

        [Fact]
        public void ResultAndPauseGoBackToTheTitle()
        {
            Session session = Play.Game();
            FillToDeadBoard(session);
            session.Execute("click CancelButton");
            // Going back to the title works from the result and, after starting again, from the
            // pause panel.
            session.Execute("click BackToTitleButton");
            Assert.Equal(Scenes.Title, EngineHost.ActiveScene);

            session.Execute("click StartButton");
            session.Execute("click PauseButton");
            session.Execute("click BackToTitleButton");
            Assert.Equal(Scenes.Title, EngineHost.ActiveScene);
            Assert.NotNull(Play.Panel<TitlePanel>());
        }

        [Fact]
        public void PausePausesTheBoardTogglesPersistAndResumeOrRestartClose()
        {
            Session session = Play.Game();
            session.Execute("click PauseButton");
            // While paused, swipes in two directions leave the board untouched.
            int[][] paused = Play.Board();
            session.Execute("swipe left");
            session.Execute("swipe up");
            Assert.Equal(paused, Play.Board());

            session.Execute("click MusicToggle");
            session.Execute("click SoundToggle");
            // Music mute reaches both the player's flag and its AudioSource. Sound mute is stored
            // as 1 under SETTING_KEY_SOUND_MUTE.
            Assert.True(Audio.IsMusicMute);
            Assert.True(Audio.MusicAudioSource.mute);
            Assert.Equal(1, PlayerPrefs.GetInt("SETTING_KEY_SOUND_MUTE"));

            session.Execute("click ResumeButton");
            session.Execute("click PauseButton");
            // The music toggle reopens in the off state, so the mute setting outlives closing the
            // panel.
            Assert.False(Play.Panel<PausePanel>().MusicToggle.isOn);
            session.Execute("click RestartButton");
            Assert.Null(Play.Panel<PausePanel>());
        }

        [Fact]
        public void BackKeyRestartsFromTheResultClosesThePauseOrOpensIt()
        {
            Session session = Play.Game();
            FillToDeadBoard(session);
            session.Execute("click CancelButton");
            // Escape on the result restarts with a fresh two-block board. On the running game it
            // opens pause, and on pause it closes it.
            session.Execute("key Escape");
            Assert.Null(Play.Panel<ResultPanel>());
            Assert.Equal(2, Play.Board().SelectMany(r => r).Count(v => v != 0));

            session.Execute("key Escape");
            Assert.NotNull(Play.Panel<PausePanel>());
            session.Execute("key Escape");
            Assert.Null(Play.Panel<PausePanel>());
            int[][] resumed = Play.Board();
            session.Execute("swipe up");
            session.Execute("swipe down");
            // A changed board after two swipes shows that input is handled again once pause is
            // closed.
            Assert.NotEqual(resumed, Play.Board());
        }
    }
}
