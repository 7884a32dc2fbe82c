/*
 * Exercises WWWManager against a local GameServer and the cross-promotion ad board against a local
 * CrossPromotionServer. It also tests ScrollConfirmWindow and DynamicTextArea, each on a fresh
 * engine from Play.Bare. Network answers arrive in real time, so tests call Until, which sleeps
 * and steps frames until a callback, item or log line shows up, or five seconds pass. GameClient
 * and AdBoard point the framework's settings at the test servers. After each test, Dispose stops
 * both servers and restores the ad URL, interval and LOOP display mode, so one test's changes do
 * not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Servers;
using SimpleJson;
using SyreVik.CrossPromotion;
using SyreVik.Framework;
using SyreVik.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WWWManager against the game's server, the cross-promotion board against its service (both
    /// loopback stand-ins), and the 3D text windows.
    /// </summary>
    public class NetworkAndTextTests : IDisposable
    {
        /// <summary>
        /// These are read once, before any test changes the settings, so Dispose can put back the
        /// framework's starting values.
        /// </summary>
        private static readonly string s_AdUrl = CrossPromotionSettings.ServerUrl;
        private static readonly float s_AdInterval = CrossPromotionSettings.RequestNextInterval;
        private readonly GameServer m_Game = new GameServer();
        /// <summary>
        /// The ad server is given two bundles, and the loop test sees them answered in turn: cats,
        /// dogs, cats.
        /// </summary>
        private readonly CrossPromotionServer m_Ads = new CrossPromotionServer("com.example.cats", "com.example.dogs");

        public void Dispose()
        {
            m_Game.Stop();
            m_Ads.Stop();
            CrossPromotionSettings.ServerUrl = s_AdUrl;
            CrossPromotionSettings.RequestNextInterval = s_AdInterval;
            UIAdBoard.SetDisplayMode(UIAdBoard.DisplayMode.LOOP);
        }

        [Fact]
        public void RequestPostsOneJsonBodyAndTheCallbackGetsTheObject()
        {
            WWWManager www = GameClient(out int[] hooks);
            www.PlayerId = "P1";
            www.ConnectionId = "C1";
            (WWWError error, JsonObject answer) = Ask(www, new JsonObject { ["level"] = 3 });

            Assert.Null(error);
            Assert.Equal("POST", answer["method"]);
            Assert.Equal("/Router/RouterHandler.ashx", answer["path"]);
            Assert.Equal("Save", answer["route"]);
            // The level goes out as 3 and comes back parsed as a long, 3L.
            Assert.Equal(3L, ((JsonObject)answer["data"])["level"]);
            Assert.Equal("P1", answer["PlayerId"]);
            Assert.Equal("C1", answer["ConnectionId"]);
            // With loading left at true, the before-request and after-response hooks each ran
            // once.
            Assert.Equal(new[] { 1, 1 }, hooks);
        }

        [Fact]
        public void TheCookieReceivedOnceIsSentBackOnEveryLaterRequest()
        {
            WWWManager www = GameClient(out _);

            // The first request carries no cookie. The cookie set in its answer is sent back
            // unchanged on the second and third requests.
            Assert.Equal("", Ask(www).Item2["cookie"]);
            Assert.Equal("session=1; Path=/", Ask(www).Item2["cookie"]);
            Assert.Equal("session=1; Path=/", Ask(www).Item2["cookie"]);
        }

        [Fact]
        public void TextAnswersAndFailuresReachTheCallbackAsErrorsAndTheAfterHookRuns()
        {
            WWWManager www = GameClient(out int[] hooks);
            m_Game.Text = "E0100;Not logged in";
            // A two-part text answer, code;message, becomes code_message. Text with more parts is
            // wrapped as E0001 with the whole text.
            Assert.Equal("E0100_Not logged in", Ask(www, loading: false).Item1.ToString());
            m_Game.Text = "a;b;c";
            Assert.Equal("E0001_a;b;c", Ask(www, loading: false).Item1.ToString());
            // A JSON array is neither an error nor an object, so both callback values are null.
            m_Game.Text = "[1]";
            (WWWError noError, JsonObject notAnObject) = Ask(www, loading: false);
            Assert.True(noError == null && notAnObject == null);

            m_Game.Text = null;
            m_Game.Status = 500;
            // A 500 status becomes E0001 with the status line. A refused connection gives
            // WWW_ERROR with a message and no object.
            Assert.Equal("E0001_500 Internal Server Error", Ask(www, loading: false).Item1.ToString());
            m_Game.Stop();
            (WWWError refused, JsonObject none) = Ask(www, loading: false);
            Assert.Equal(WWWError.WWW_ERROR, refused.ID);
            Assert.NotEmpty(refused.Message);
            Assert.Null(none);
            // All five requests ran with loading false: the before hook never ran, and the after
            // hook ran 5 times.
            Assert.Equal(new[] { 0, 5 }, hooks);
        }

        [Fact]
        public void AdBoardSlidesTheAdInReportsTheShowAndTheCloseButtonHidesIt()
        {
            UIAdBoard board = AdBoard(30f);
            // The item is parented under the board. The board starts above its rest position and
            // reaches zero within 1.1 s.
            GameObject item = NextAd(board, "com.example.cats");

            Assert.Same(board.transform, item.transform.parent);
            Assert.True(board.transform.localPosition.y > 1f);
            EngineHost.Run(1.1f);
            Assert.Equal(Vector3.zero, board.transform.localPosition);
            Until(() => m_Ads.Shows.Length == 1);
            var show = m_Ads.Shows[0];
            // The show report names the app, the bundle and order 1 for the first ad.
            Assert.Equal(new[] { CrossPromotionSettings.AppName, "com.example.cats", "1" }, new[] { "App", "Bundle", "Order" }.Select(k => (string)show[k]));

            // The tap lands on the close button at the strip's centre. The board slides back up to
            // y 2 and the item is hidden.
            Tap(AdStripCentre());
            EngineHost.Run(1.1f);
            Assert.False(item.activeSelf);
            Assert.Equal(2f, board.transform.localPosition.y);
            Assert.True(Play.Logged("OnCloseButtonTapped"));
        }

        [Fact]
        public void LoopAsksForTheNextAdOnlyAfterTheIntervalAndABundleKeepsOneItem()
        {
            UIAdBoard board = AdBoard(2f);
            GameObject cats = NextAd(board, "com.example.cats");
            EngineHost.Run(1.1f);
            UIAdBoard.Hide();
            EngineHost.Run(0.5f);
            // A second Hide 0.5 s after the first must not add an ask: after 1.1 + 0.5 + 1.4 = 3 s
            // of frames, only one ask is recorded.
            UIAdBoard.Hide();
            EngineHost.Run(1.4f);
            // The sleep gives any request already sent time to reach the server before the asks
            // are counted.
            Thread.Sleep(100);
            Assert.Single(m_Ads.Asks);

            EngineHost.Run(0.2f);
            // 0.2 s later the dogs ad arrives without the test asking, and the cats item is
            // hidden.
            GameObject dogs = NextAd(board, "com.example.dogs", false);
            Assert.False(cats.activeSelf);
            EngineHost.Run(1.1f);
            Thread.Sleep(100);
            Assert.Equal(2, m_Ads.Asks.Length);
            UIAdBoard.Hide();
            EngineHost.Run(2.1f);
            // The third answer is cats again. The existing cats item is shown again instead of a
            // new one being made, and no AdItem_ object is left at scene root.
            Until(() => m_Ads.Asks.Length == 3 && cats.activeSelf);
            Assert.Equal(new[] { CrossPromotionSettings.AppName, CrossPromotionSettings.AppName, CrossPromotionSettings.AppName }, m_Ads.Asks);
            Assert.DoesNotContain(EngineHost.Roots, root => root.name.StartsWith("AdItem_"));
            Assert.False(dogs.activeSelf);
        }

        [Fact]
        public void StopModeShowsNothingReportsNothingAndAsksForNothingMore()
        {
            UIAdBoard board = AdBoard(0.5f);
            // In STOP mode the ad arrives as an inactive item with its close button hidden. No
            // show is reported, and after 3 s of frames with a 0.5 s interval there is still only
            // the first ask.
            UIAdBoard.SetDisplayMode(UIAdBoard.DisplayMode.STOP);
            GameObject item = NextAd(board, "com.example.cats");
            UIAdBoard.Hide();
            EngineHost.Run(2f);
            Thread.Sleep(200);
            EngineHost.Run(1f);

            Assert.False(item.activeSelf);
            Assert.False(board.GetComponentInChildren<AdCloseButton>(true).gameObject.activeSelf);
            Assert.Empty(m_Ads.Shows);
            Assert.Single(m_Ads.Asks);
        }

        [Fact]
        public void AFailedAdRequestIsLoggedAndShowsNothing()
        {
            UIAdBoard board = AdBoard(30f);
            // With the server stopped the request fails; the failure is logged and no AdItem is
            // made.
            m_Ads.Stop();
            board.StartCoroutine(WelviraCrossPromotion.RequestNextAd());

            Until(() => Play.Logged("Cross promotion request failed"));
            Assert.Empty(board.GetComponentsInChildren<AdItem>(true));
        }

        [Fact]
        public void ConfirmWindowOpensUnderTheCenterAnchorAndItsButtonsAnswer()
        {
            WindowStage();
            List<bool> answers = new List<bool>();
            ScrollConfirmWindow ok = OpenWindow(() => ScrollConfirmWindow.ShowMessage("Buy", "Sure?", (Action<bool>)answers.Add));

            // The confirm window sits under AnchorCenter with its close button hidden. OK answers
            // true and Cancel answers false, and each destroys the window, which Unity's == then
            // reports as null.
            Assert.Same(GameManager.GetFramework<UIManager>().GetAnchor("AnchorCenter"), ok.transform.parent);
            Assert.Equal("Buy", ok.TitleText.Text);
            Assert.False(ok.CloseButton.activeSelf);
            Tap(ScreenPoint(ok.OKButton));
            Assert.True(ok == null);

            ScrollConfirmWindow cancel = OpenWindow(() => ScrollConfirmWindow.ShowMessage("Buy", "Sure?", (Action<bool>)answers.Add));
            Tap(ScreenPoint(cancel.CancelButton));
            Assert.True(cancel == null);
            Assert.Equal(new[] { true, false }, answers);
        }

        [Fact]
        public void MessageWindowAnswersOnlyThroughItsCloseButton()
        {
            WindowStage();
            int closed = 0;
            ScrollConfirmWindow window = OpenWindow(() => ScrollConfirmWindow.ShowMessage("Note", "Hi", () => closed++));
            Vector2 okSpot = ScreenPoint(window.OKButton);

            // The message form hides OK and Cancel, so a tap at OK's spot leaves the window open.
            // Only Close destroys it, and it calls the callback once.
            Assert.False(window.OKButton.activeSelf || window.CancelButton.activeSelf);
            Tap(okSpot);
            Assert.True(window != null);
            Tap(ScreenPoint(window.CloseButton));
            Assert.True(window == null);
            Assert.Equal(1, closed);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TextAreaSplitsRowsAndColoursThePieceInsideAFontTag()
        {
            // Both <br> and \n break rows. The font tag makes cat its own piece coloured
            // 255,128,0, and the text after the tag becomes a separate piece.
            DynamicTextArea area = TextArea("Hi <font color=rgb(255,128,0)>cat</font>!<br>two\nthree");

            Assert.Equal(new[] { "Hi", "cat", "!", "two", "three" }, Pieces(area).Select(p => p.Text));
            // Each row starts at the prefab's x of -3, and on the first row the pieces move right,
            // to -1 and then 2. Each new row sits 1.3 lower: 2, 0.7, -0.6.
            Assert.Equal(new[] { -3f, -1f, 2f, -3f, -3f }, Pieces(area).Select(p => p.transform.position.x));
            Assert.Equal(new[] { 2f, 2f, 2f, 0.7f, -0.6f }, Pieces(area).Select(p => (float)Math.Round(p.transform.position.y, 3)));
            Assert.Equal(new[] { Color.white, new Color(1f, 128 / 255f, 0f), Color.white, Color.white, Color.white },
                Pieces(area).Select(p => p.TextColor));
        }

        [Fact]
        public void ColourNeedsPlainRgbAndAClosingTagAndNewTextReplacesThePieces()
        {
            // <BR> breaks rows regardless of case. An rgb value with a space inside, or a font tag
            // without </font>, leaves the text white.
            DynamicTextArea area = TextArea("<font color=rgb(0,0,255)>blue</font><BR><font color=rgb( 0,0,255)>spaced</font> <font color=rgb(0,255,0)>open");

            Assert.Equal(new[] { "blue", "spaced", "open" }, Pieces(area).Select(p => p.Text));
            Assert.Equal(new[] { new Color(0f, 0f, 1f), Color.white, Color.white }, Pieces(area).Select(p => p.TextColor));
            // After one step, the new text has replaced all the old pieces with a single piece.
            area.Text = "one";
            EngineHost.Step();
            Assert.Equal(new[] { "one" }, Pieces(area).Select(p => p.Text));
        }

        private WWWManager GameClient(out int[] hooks)
        {
            Play.Bare();
            m_Game.Start();
            // The framework is pointed at the loopback address and the test server's port.
            ExtraServerSettings.IsOn = true;
            ExtraServerSettings.IP = "127.0.0.1";
            ExtraServerSettings.Port = m_Game.Port;
            WWWManager www = GameManager.GetFramework<WWWManager>();
            // The out array and the array captured by the hooks are the same object, so the test
            // reads counts that the hooks keep raising.
            int[] counts = hooks = new int[2];
            www.RegisterBeforeRequest(() => counts[0]++);
            www.RegisterAfterResponse(() => counts[1]++);
            return www;
        }

        private static (WWWError, JsonObject) Ask(WWWManager www, JsonObject data = null, bool loading = true)
        {
            (WWWError, JsonObject)? got = null;
            // got stays null until the callback runs, and Until keeps stepping frames and sleeping
            // until it has a value.
            www.Request("Save", data ?? new JsonObject(), (e, o) => got = (e, o), loading);
            Until(() => got.HasValue);
            return got.Value;
        }

        private UIAdBoard AdBoard(float interval)
        {
            Play.Bare();
            // Start returns the server, whose Url becomes the board's target. The interval sets
            // how long the loop waits before asking again.
            CrossPromotionSettings.ServerUrl = m_Ads.Start().Url;
            CrossPromotionSettings.RequestNextInterval = interval;
            return UIAdBoard.Instance;
        }

        /// <summary>
        /// The board's item of the bundle once it is there, after asking for it or not.
        /// </summary>
        private static GameObject NextAd(UIAdBoard board, string bundle, bool ask = true)
        {
            if (ask)
                board.StartCoroutine(WelviraCrossPromotion.RequestNextAd());
            // Inactive items are included so a hidden item still counts, and ?. yields null until
            // the item exists, which keeps Until waiting.
            return Until(() => board.GetComponentsInChildren<AdItem>(true).FirstOrDefault(a => a.Data.BundleName == bundle)?.gameObject);
        }

        /// <summary>
        /// The middle of the ad camera's strip, where the board and its close button sit.
        /// </summary>
        private static Vector2 AdStripCentre()
        {
            Rect strip = GameObject.Find("CrossAdCamera").GetComponent<Camera>().rect;
            // The camera rect is in viewport fractions. For example, x 0, y 0.9, width 1, height
            // 0.1 on a 1080 by 1920 screen gives (540, 1824).
            return new Vector2(Screen.width * (strip.x + strip.width / 2f), Screen.height * (strip.y + strip.height / 2f));
        }

        /// <summary>
        /// A fresh engine with an orthographic main camera at the origin, one unit to the pixel.
        /// </summary>
        private static void WindowStage()
        {
            Play.Bare();
            Camera camera = Play.Make<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            camera.orthographic = true;
            // Using half the screen height as the orthographic size makes one world unit equal one
            // pixel.
            camera.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
        }

        private static ScrollConfirmWindow OpenWindow(Action open)
        {
            open();
            EngineHost.Step();
            // One step lets the window be created before it is looked up under AnchorCenter.
            return GameManager.GetFramework<UIManager>().GetAnchor("AnchorCenter").GetComponentInChildren<ScrollConfirmWindow>();
        }

        /// <summary>
        /// Where the main camera of WindowStage, one unit to the pixel, shows the object.
        /// </summary>
        private static Vector2 ScreenPoint(GameObject go)
        {
            Vector3 p = go.transform.position;
            // With the camera centred on the origin, world (100, -50) on a 1080 by 1920 screen
            // maps to screen (640, 910).
            return new Vector2(Screen.width / 2f + p.x, Screen.height / 2f + p.y);
        }

        private static DynamicTextArea TextArea(string text)
        {
            Play.Bare();
            DynamicTextArea area = Play.Make<DynamicTextArea>("Area");
            GameObject piece = new GameObject("Piece");
            piece.AddComponent<MeshRenderer>();
            area.Dynamic3DTextPrefabe = piece.AddComponent<Dynamic3DText>();
            area.Dynamic3DTextPrefabe.TextMesh = piece.AddComponent<TextMesh>();
            // The pieces are laid out from this prefab position, which is why rows are expected to
            // start at x -3 and y 2.
            piece.transform.position = new Vector3(-3f, 2f, 0f);
            area.Text = text;
            EngineHost.Step();
            return area;
        }

        private static Dynamic3DText[] Pieces(DynamicTextArea area)
        {
            return area.GetComponentsInChildren<Dynamic3DText>();
        }

        private static void Tap(Vector2 screen)
        {
            // Press and release happen on separate frames, so the UI sees both a down and an up.
            EngineHost.SetMouse(screen, true);
            EngineHost.Step();
            EngineHost.SetMouse(screen, false);
            EngineHost.Step();
        }

        /// <summary>
        /// Runs frames while real time passes until the condition holds (HTTP answers in real
        /// time), at most five seconds.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            // True maps to a non-null empty string and false to null, so the generic loop decides
            // by nullness.
            Until(() => done() ? "" : null);
        }

        private static T Until<T>(Func<T> found) where T : class
        {
            // 1000 tries with 5 ms sleeps give the five-second limit, plus the time spent on
            // frames.
            for (int i = 0; i < 1000; i++)
            {
                T value = found();
                // A destroyed UnityEngine.Object is not a C# null, but it equals null under
                // Unity's ==, so it counts as not found yet.
                if (value != null && !(value is UnityEngine.Object o && o == null))
                    return value;
                Thread.Sleep(5);
                EngineHost.Step();
            }
            throw new TimeoutException("Nothing came within five seconds");
        }
    }
}
