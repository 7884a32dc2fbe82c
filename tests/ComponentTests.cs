/*
 * Exercises the game's small UI widgets, animation helpers, tilt-driven offsets, scrolling
 * backgrounds, singletons and HSV colour conversion. Most tests start from Play.Bare, build their
 * objects in code and advance time with EngineHost.Run or EngineHost.Step. Objects are mostly
 * created inactive through Off, so their fields are set before Unity runs Awake and OnEnable, and
 * are then activated. Tests that change process-wide state, such as the screen size or a static
 * field reached by reflection, restore it in a finally block so later tests see the defaults.
 * Expected numbers are worked out from the inputs each test sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Player;
using SyreVik.Framework;
using SyreVik.UUI;
using SyreVik.Util.Animation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;
using UUI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Widgets, animation helpers, tilt and scrolling, small pieces.
    /// </summary>
    public class ComponentTests
    {
        /// <summary>
        /// Placed is put into the scene with Play.Make while Solo is only reached through Instance,
        /// so the two ways a singleton comes to exist are checked on different types.
        /// </summary>
        public class Solo : Analytics.MonoSingleton<Solo> { }

        public class Placed : Analytics.MonoSingleton<Placed> { }

        /// <summary>
        /// One shared pointer event with no event system, reused as the argument for every click,
        /// press, drag and submit call below.
        /// </summary>
        private static readonly PointerEventData Tap = new PointerEventData(null);

        /// <summary>
        /// Creates the object inactive so components added to it do not run Awake or OnEnable until
        /// the test has filled their fields and calls SetActive(true). The parent is attached with
        /// worldPositionStays false, so local values stay as given.
        /// </summary>
        private static GameObject Off(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Adds a new child carrying one component of type T. If the parent is inactive, the
        /// component's Awake waits until the parent is activated.
        /// </summary>
        private static T Under<T>(GameObject parent, string name = "Child") where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Compares by distance with a tolerance of 0.001 so float drift does not fail a test, and
        /// reports the actual vector when it does.
        /// </summary>
        private static void Near(Vector3 actual, float x, float y, float z = 0f)
        {
            Assert.True(Vector3.Distance(new Vector3(x, y, z), actual) < 1e-3f, actual.ToString());
        }

        /// <summary>
        /// Orthographic camera whose half-height is half the screen height in world units, so one
        /// unit is one pixel and the screen centre is the origin. On the 1080x1920 screen the
        /// corners are at (±540, ±960).
        /// </summary>
        private static Camera PixelCamera()
        {
            var cam = Play.Make<Camera>();
            cam.tag = "MainCamera";
            cam.orthographic = true;
            cam.orthographicSize = Screen.height / 2f;
            cam.transform.position = new Vector3(0f, 0f, -10f);
            return cam;
        }

        [Fact]
        public void FloatTextProgressBarAndCounter()
        {
            Play.Bare();
            var hud = new GameObject("Hud");
            var template = Off("Template", hud).AddComponent<Text>();
            template.transform.localPosition = new Vector3(0f, 10f, 0f);
            var floater = Under<FloatTextUI>(hud);
            floater.DefaultText = template;
            var finished = false;
            floater.ShowText("+8", () => finished = true);
            // GetComponentsInChildren skips the inactive template, so Single finds only the clone
            // the floater made.
            var pop = hud.GetComponentsInChildren<Text>().Single();
            EngineHost.Run(0.5f);
            // Half way through, the text is half faded and has risen 50 units, from the template's
            // y of 10 to 60. After 1.1 s in all, the clone is destroyed and the callback has run.
            Assert.Equal(("+8", 0.5), (pop.text, Math.Round(pop.color.a, 2)));
            Near(pop.transform.localPosition, 0f, 60f);
            EngineHost.Run(0.6f);
            Assert.True(pop == null && finished);

            // The bar is built inactive so its three references are set before it first runs.
            var bar = Off("Bar").AddComponent<ProgressBarUI>();
            bar.Bar = Play.Make<Image>();
            bar.Mask = Play.Make<Image>();
            bar.ProgressText = Play.Make<Text>();
            bar.Bar.rectTransform.sizeDelta = new Vector2(200f, 20f);
            bar.gameObject.SetActive(true);
            // Mask width is the filled fraction of the bar width: 30/40 of 200 = 150, with the
            // healthy colour at that level.
            bar.SetProgress(30, 40);
            Assert.Equal((150f, "30/40", bar.HealthyColor), (bar.Mask.rectTransform.sizeDelta.x, bar.ProgressText.text, bar.Bar.color));
            // A value above the maximum is clamped, giving the full 200 width and the text 40/40.
            bar.Value = 50;
            Assert.Equal((200f, "40/40"), (bar.Mask.rectTransform.sizeDelta.x, bar.ProgressText.text));
            // At 4 of 10 the bar switches to the dying colour.
            bar.SetProgress(4, 10);
            Assert.Equal(bar.DyingColor, bar.Bar.color);
            // A zero maximum collapses the mask to width 0, while the text still reads 4/10.
            bar.MaxValue = 0;
            Assert.Equal((0f, "4/10"), (bar.Mask.rectTransform.sizeDelta.x, bar.ProgressText.text));

            var counter = Play.Make<IncreaseNumberUI>();
            counter.NumberText = Play.Make<Text>();
            counter.TotalSecond = 2f;
            // Counting from 100 to 400 over TotalSecond = 2 puts the display near 250 after one
            // second, hence the 240–260 window. By 2.2 s it reads 400 and the callback has run
            // once.
            counter.SetValue(100);
            var counted = 0;
            counter.AddValue(300, () => counted++);
            EngineHost.Run(1f);
            Assert.InRange(int.Parse(counter.NumberText.text), 240, 260);
            EngineHost.Run(1.2f);
            Assert.Equal(("400", 1), (counter.NumberText.text, counted));
            // A minimum step of 100 lets an increase of 10 finish within 0.2 s. With the minimum
            // back at 0, adding 2 takes about the full 2 s and its callback brings the count to 2.
            counter.MinStepValue = 100f;
            counter.AddValue(10, null);
            EngineHost.Run(0.2f);
            Assert.Equal("410", counter.NumberText.text);
            counter.MinStepValue = 0f;
            counter.AddValue(2, () => counted++);
            EngineHost.Run(2.1f);
            Assert.Equal(("412", 2), (counter.NumberText.text, counted));
        }

        [Fact]
        public void GroupButtonSelectsOneTabAndRadioButtonsRememberTheirChoice()
        {
            Play.Bare();
            // Sprite.Create with no texture gives two distinct sprite objects, used only as
            // markers to tell selected from deselected tabs.
            Sprite on = Sprite.Create(null, default(Rect), Vector2.zero), off = Sprite.Create(null, default(Rect), Vector2.zero);
            var group = Off("Tabs").AddComponent<GroupButton>();
            // Each tab gets an Image, a Button and a GroupButtonElement. GetChild(i) finds the
            // child just added because new children are appended in order.
            GroupButtonElement[] tabs = Enumerable.Range(0, 3).Select(i =>
            {
                Under<Image>(group.gameObject).gameObject.AddComponent<Button>();
                var tab = group.transform.GetChild(i).gameObject.AddComponent<GroupButtonElement>();
                tab.SelectImage = on;
                tab.DeselectImage = off;
                return tab;
            }).ToArray();
            // Enabling the group selects the first tab.
            group.gameObject.SetActive(true);
            Assert.Equal(new[] { on, off, off }, tabs.Select(t => t.GetComponent<Image>().sprite));
            // Clicking the third tab selects it, deselects the others and disables that tab's
            // Button.
            tabs[2].GetComponent<Button>().OnPointerClick(Tap);
            Assert.Equal(new[] { off, off, on }, tabs.Select(t => t.GetComponent<Image>().sprite));
            Assert.False(tabs[2].GetComponent<Button>().enabled);
            // Indices are zero-based: 1 selects the middle tab, and 3, past the last tab, leaves
            // that selection unchanged.
            group.SelectButton(1);
            group.SelectButton(3);
            Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.Selected));

            // The controller keeps the last chosen target's name in a private static field that
            // outlives scene resets. It is cleared here and restored in finally, so this test and
            // others do not see each other's choice.
            var remembered = typeof(RadioButtonControllerScript).GetField("preEnableTargetGameObjectName", BindingFlags.Static | BindingFlags.NonPublic);
            var before = remembered.GetValue(null);
            remembered.SetValue(null, null);
            try
            {
                var radio = Radios();
                Assert.Equal(new[] { true, false }, radio.buttons.Select(b => b.targetCanvas.gameObject.activeSelf));
                // Choosing B, then resetting with Play.Bare and building a fresh controller, shows
                // that B is reopened instead of the default A.
                radio.toggle(radio.buttons[1]);
                Play.Bare();
                Assert.Equal(new[] { false, true }, Radios().buttons.Select(b => b.targetCanvas.gameObject.activeSelf));
            }
            finally
            {
                remembered.SetValue(null, before);
            }
        }

        /// <summary>
        /// Builds a controller with buttons RadioA and RadioB, each toggling its own canvas, with A
        /// as the default. One Step lets it apply its initial choice.
        /// </summary>
        private static RadioButtonControllerScript Radios()
        {
            var radio = Play.Make<RadioButtonControllerScript>();
            radio.buttons = new[] { "A", "B" }.Select(name =>
            {
                var button = Play.Make<ToggleCanvasEnabledButtonScript>("Radio" + name);
                button.targetCanvas = Play.Make<Canvas>();
                return button;
            }).ToList();
            radio.defaultTarget = radio.buttons[0];
            EngineHost.Step();
            return radio;
        }

        [Fact]
        public void LongPressUnlessScrollingAndReturnKeyTaps()
        {
            Play.Bare();
            var view = Off("Scroll");
            // The button sits inside the scroll view, so the LongPressScroll on its parent can
            // cancel the press.
            var press = Under<LongPressButton>(view);
            var scroll = view.AddComponent<LongPressScroll>();
            view.SetActive(true);
            var pressed = 0;
            press.onLongPress.AddListener(() => pressed++);
            // The long press fires once, somewhere between 0.4 s and 0.6 s of holding.
            press.OnPointerDown(Tap);
            EngineHost.Run(0.4f);
            Assert.Equal(0, pressed);
            EngineHost.Run(0.2f);
            Assert.Equal(1, pressed);
            // A drag begun during the hold cancels the pending long press, even after the drag
            // ends and another second passes.
            press.OnPointerDown(Tap);
            scroll.OnBeginDrag(Tap);
            EngineHost.Run(1f);
            scroll.OnEndDrag(Tap);
            EngineHost.Run(1f);
            Assert.Equal(1, pressed);

            var send = Play.Make<Button>();
            send.onClick.AddListener(() => pressed++);
            var field = Play.Make<ReturnKeyTriggersButton>();
            field.button = send;
            EngineHost.Step();
            // Submitting the field clicks the linked button at once and marks the pointer as
            // inside it. That state is cleared within 0.3 s.
            field.OnSubmit(Tap);
            Assert.True(pressed == 2 && send.isPointerInside);
            EngineHost.Run(0.3f);
            Assert.False(send.isPointerInside);
        }

        [Fact]
        public void MaterialSwapsLoadingCircleAndRaycastFilter()
        {
            Play.Bare();
            var glow = new Material((Shader)null);
            var swap = Off("Swap").AddComponent<ImageMaterialSwap>();
            var target = Under<Image>(swap.gameObject);
            swap.SwapMaterial = glow;
            swap.TargetImages = new List<Image> { target };
            // Enabling the swap puts the material on each target image. Disabling it puts back
            // what was there before, here no material.
            swap.gameObject.SetActive(true);
            Assert.Same(glow, target.material);
            swap.enabled = false;
            Assert.Null(target.material);

            // AutoIncludes gathers the child images, including the inactive second one, while
            // Excludes leaves the third unchanged. Turning Active off clears the swap on all
            // three.
            var tree = Play.Make<ImageMaterialSwapRecursive>();
            Image[] images = { Under<Image>(tree.gameObject), Under<Image>(tree.gameObject), Under<Image>(tree.gameObject) };
            images[1].gameObject.SetActive(false);
            tree.SwapMaterial = glow;
            tree.AutoIncludes = true;
            tree.Excludes = new List<Image> { images[2] };
            tree.Active = true;
            Assert.Equal(new[] { glow, glow, null }, images.Select(i => i.material));
            tree.Active = false;
            Assert.All(images, i => Assert.Null(i.material));

            var circle = Play.Make<LoadingCircle>();
            EngineHost.Run(0.5f);
            // After half a second the circle has turned to 100 degrees about z, checked to two
            // decimals.
            Assert.Equal(100.0, circle.transform.localEulerAngles.z, 2);
            // The raycast filter answers false, so pointer hits pass through this graphic.
            Assert.False(Play.Make<GraphicIgnoreRaycast>().IsRaycastLocationValid(Vector2.zero, null));
        }

        [Fact]
        public void ScreenFittingPlacementAndChildLists()
        {
            Play.Bare();
            CanvasScaler[] scalers = { Play.Make<CanvasScaler>(), Play.Make<CanvasScaler>() };
            SetCanvasBounds bounds;
            try
            {
                // A 1125x2436 screen whose safe area ends at 1827 pixels: 1827 / 2436 = 0.75, so
                // rects fitted to the safe area expect an anchorMax y of 0.75.
                EngineHost.SetScreen(1125, 2436, new Rect(0f, 0f, 1125f, 1827f));
                Play.Make<CanvasScalerHelper>().scaler = scalers[0];
                var canvas = new GameObject("Canvas");
                canvas.AddComponent<Canvas>();
                canvas.AddComponent<CanvasControl>();
                bounds = Play.Make<SetCanvasBounds>();
                bounds.panel = (RectTransform)new GameObject("Panel").transform;
                EngineHost.Step();
                Near(((RectTransform)Play.Make<SafeAreaBounds>().transform).anchorMax, 1f, 0.75f);
                Near(bounds.panel.anchorMax, 1f, 0.75f);
            }
            finally
            {
                // Restores the default 1080x1920 full screen for later tests, even if an assertion
                // above fails.
                EngineHost.SetScreen(1080, 1920);
            }
            // The helper made on the tall screen set a match of 0.5, and the one made on 1080x1920
            // sets 1. After the screen change the panel again spans the full height.
            Play.Make<CanvasScalerHelper>().scaler = scalers[1];
            EngineHost.Step();
            Assert.Equal(new[] { 0.5f, 1f }, scalers.Select(c => c.matchWidthOrHeight));
            Near(bounds.panel.anchorMax, 1f, 1f);

            var cam = PixelCamera();
            var pin = new GameObject("Pin");
            pin.transform.position = new Vector3(0f, 0f, 5f);
            // With one pixel per unit, UpperRight less the (50, 100) margin is (540 - 50, 960 -
            // 100) = (490, 860). z keeps its 5.
            pin.ScreenPlacement(ScreenPosition.UpperRight, new Vector2(50f, 100f), cam);
            Near(pin.transform.position, 490f, 860f, 5f);
            // With no margin or camera passed, the pin lands on the lower-left corner of the
            // MainCamera-tagged pixel camera, (-540, -960).
            pin.transform.ScreenPlacement(ScreenPosition.LowerLeft);
            Near(pin.transform.position, -540f, -960f, 5f);

            var list = new GameObject("List");
            Text first = Under<Text>(list), row = Play.Make<Text>();
            // Asking for three rows reuses the existing child first and creates the rest under the
            // list. Asking for one leaves one active, since the generic lookup counts only active
            // Text components. HideComponentsInChildren then leaves none active.
            var rows = list.GetComponentsInChildren(row, 3);
            Assert.Same(first, rows[0]);
            Assert.All(rows, r => Assert.Same(list.transform, r.transform.parent));
            Assert.Single(list.GetComponentsInChildren(row, 1));
            Assert.Single(list.GetComponentsInChildren<Text>());
            list.HideComponentsInChildren(row);
            Assert.Empty(list.GetComponentsInChildren<Text>());
        }

        [Fact]
        public void TweensStartFromTheCurrentValueAndZeroDurationJumps()
        {
            Play.Bare();
            var mover = new GameObject("Mover");
            // A zero duration moves the object straight to the target and leaves the tween
            // disabled.
            Assert.False(TweenPosition.Begin(mover, 0f, new Vector3(3f, 4f, 0f)).enabled);
            Near(mover.transform.localPosition, 3f, 4f);

            Image image = Play.Make<Image>(), other = Play.Make<Image>();
            // Fading from full alpha to 0 over 0.2 s gives about 0.5 at 0.1 s. After 0.3 s alpha
            // is exactly 0 and the tween has switched itself off. A zero-duration fade sets alpha
            // at once.
            var fade = TweenAlphaUgui.Begin(image.gameObject, 0.2f, 0f);
            EngineHost.Run(0.1f);
            Assert.Equal(0.5, image.color.a, 1);
            EngineHost.Run(0.2f);
            Assert.True(image.color.a == 0f && !fade.enabled);
            TweenAlphaUgui.Begin(other.gameObject, 0f, 0.25f);
            Assert.Equal(0.25f, other.color.a);
        }

        [Fact]
        public void AnimatorsAutoDeactiveAndFxEndThemselves()
        {
            Play.Bare();
            var pop = Off("Pop");
            var animator = pop.AddComponent<Animator>();
            var hide = pop.AddComponent<AnimatorAutoDeactive>();
            // With UseStateName and StateName "Show", the object plays that state on enable and
            // deactivates itself within 0.1 s. The loop checks this works again after
            // reactivation.
            hide.Enable = hide.UseStateName = true;
            hide.StateName = "Show";
            for (int i = 0; i < 2; i++)
            {
                pop.SetActive(true);
                Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Show"));
                EngineHost.Run(0.1f);
                Assert.False(pop.activeSelf);
            }

            var burst = Off("Burst");
            burst.AddComponent<Animator>();
            // AnimatorAutoDestroy removes the whole object within 0.1 s of it becoming active.
            burst.AddComponent<AnimatorAutoDestroy>().Enable = true;
            burst.SetActive(true);
            var target = Play.Make<AutoDeactiveTarget>();
            // AutoDeactive turns its own object off as soon as it is enabled, while the target it
            // names is switched off one frame later.
            var trigger = Off("Trigger").AddComponent<AutoDeactive>();
            trigger.DeactiveTarget = target;
            trigger.gameObject.SetActive(true);
            Assert.True(!trigger.gameObject.activeSelf && target.gameObject.activeSelf);
            EngineHost.Step();
            Assert.False(target.gameObject.activeSelf);
            EngineHost.Run(0.1f);
            Assert.True(burst == null);

            // FXControl reports alive while its particle systems, on the object and on a child,
            // are running. StopAll destroys the object by the next frame.
            var fx = Off("Fx").AddComponent<FXControl>();
            fx.gameObject.AddComponent<ParticleSystem>();
            Under<ParticleSystem>(fx.gameObject);
            fx.gameObject.SetActive(true);
            EngineHost.Run(0.1f);
            Assert.True(fx.IsAlive);
            fx.StopAll();
            EngineHost.Step();
            Assert.True(fx == null);
        }

        [Fact]
        public void GravityOffsetsFollowTiltWhileActive()
        {
            Play.Bare();
            var gravity = Play.Make<GravityController>();
            // A gravity of (0.1, -0.2) with no attitude change drives all three offsets below.
            EngineHost.SetGyro(Quaternion.identity, new Vector3(0.1f, -0.2f, 0f));
            var tilted = Off("Tilted");
            tilted.transform.localPosition = new Vector3(10f, 20f, 0f);
            var position = tilted.AddComponent<GravityPositionOffset>();
            position.Offset = position.Rate = new Vector3(5f, 5f, 5f);
            var shared = new Material((Shader)null) { mainTextureOffset = new Vector2(0.5f, 0.5f) };
            tilted.AddComponent<MeshRenderer>().sharedMaterial = shared;
            var uv = tilted.AddComponent<GravityUVOffset>();
            uv.Offset = new Vector2(0.1f, 0.1f);
            uv.Rate = Vector3.one;
            var alpha = tilted.AddComponent<GravityAlphaOffset>();
            alpha.Offset = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 1f));
            alpha.Rate = 5f;
            var image = tilted.AddComponent<Image>();
            tilted.SetActive(true);
            EngineHost.Run(0.1f);
            Assert.Same(gravity, GravityController.Instance);
            // The position matches the base (10, 20) moved by 0.1 × 5 × 5 = 2.5 and -0.2 × 5 × 5 =
            // -5.
            Near(tilted.transform.localPosition, 12.5f, 15f);
            // Reading material gives the renderer its own instance. Its offset is 0.5 + 0.1 × 0.1
            // = 0.51 and 0.5 - 0.2 × 0.1 = 0.48, while the shared material keeps (0.5, 0.5).
            var own = tilted.GetComponent<MeshRenderer>().material;
            Near(own.mainTextureOffset, 0.51f, 0.48f);
            Near(shared.mainTextureOffset, 0.5f, 0.5f);
            // Alpha 0.75 is the curve's value at 0.5, which is the gravity x of 0.1 times the rate
            // of 5.
            Assert.Equal(0.75, image.color.a, 3);

            // While the controller is inactive, a new gravity of (1, 1) does not move the object.
            // Once it is active again, the shift stops at the Offset of 5 on each axis, giving
            // (15, 25), and alpha reaches the curve's end value of 1.
            gravity.Active = false;
            EngineHost.SetGyro(Quaternion.identity, new Vector3(1f, 1f, 0f));
            EngineHost.Run(0.1f);
            Near(tilted.transform.localPosition, 12.5f, 15f);
            gravity.Active = true;
            EngineHost.Run(0.1f);
            Near(tilted.transform.localPosition, 15f, 25f);
            Assert.Equal(1.0, image.color.a, 3);
        }

        [Fact]
        public void GyroEasesLayersAndBackgroundTilesWrap()
        {
            Play.Bare();
            var layer = new GameObject("Layer").transform;
            var gyro = Play.Make<GyroController>();
            gyro.Objects = new List<GyroController.GyroControllable> { new GyroController.GyroControllable { Target = layer, Multiplier = 100f } };
            // A 30 degree turn about y with multiplier 100 moves the layer to between -11 and -10
            // in x after a second. TurnOff brings it back to exactly 0 within 0.5 s.
            EngineHost.SetGyro(Quaternion.Euler(0f, 30f, 0f), Vector3.zero);
            EngineHost.Run(1f);
            Assert.InRange(layer.localPosition.x, -11f, -10f);
            gyro.SendMessage("TurnOff", null);
            EngineHost.Run(0.5f);
            Assert.Equal(0f, layer.localPosition.x);

            var background = Play.Make<Background>();
            var strip = Play.Make<BackgroundController>();
            strip.Background = Play.Make<SpriteRenderer>();
            // A 400x100 sprite at one pixel per unit makes each tile 400 units wide, so the four
            // tiles are expected 400 apart, at -440, -40, 360 and 760.
            strip.Background.sprite = Sprite.Create(null, new Rect(0f, 0f, 400f, 100f), Vector2.zero, 1f);
            strip.Rate = strip.Frequency = 1f;
            strip.TargetCamera = PixelCamera();
            // Speed 100 for five seconds brings the static OffsetValue to 500. Destroying the
            // Background resets it to 0.
            background.Speed = 100f;
            background.BgCtrlList = new List<BackgroundController> { strip };
            EngineHost.Run(5f);
            Assert.Equal(500.0, Background.OffsetValue, 2);
            for (int i = 0; i < 4; i++)
                Assert.Equal(400.0 * i - 440.0, strip.transform.GetChild(i).localPosition.x, 2);
            Object.Destroy(background);
            EngineHost.Step();
            Assert.Equal(0f, Background.OffsetValue);
        }

        [Fact]
        public void ObjectEventsReachTheirListenersUntilTheControlIsDestroyed()
        {
            Play.Bare();
            var seen = new List<string>();
            var events = ObjectEventControl.Instance;
            // Firing before anyone subscribes must not fail, and it reaches no one.
            events.FireDataUpdateEvent(this, 0);
            events.OnCreateEvent += (source, data) => seen.Add("create " + data);
            events.OnUpdataEvent += (source, data) => seen.Add("update " + data);
            events.OnDeleteEvent += (source, data) => seen.Add("delete " + data);
            events.FireDataCreateEvent(this, 1);
            events.FireDataUpdateEvent(this, 2);
            // Instance returns the same control that was subscribed to, so the delete reaches the
            // same handlers in order.
            ObjectEventControl.Instance.FireDataDeleteEvent(this, 3);
            Assert.Equal(new[] { "create 1", "update 2", "delete 3" }, seen);
            // After the control is destroyed, the earlier handlers no longer receive events fired
            // through Instance.
            Object.Destroy(events);
            EngineHost.Step();
            ObjectEventControl.Instance.FireDataUpdateEvent(this, 4);
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void MonoSingletonOutlivesScenesAndIsGoneAfterDestroy()
        {
            Play.Bare();
            // Loading a scene removes the placed singleton but keeps the one created through
            // Instance. Once that one is destroyed, Instance gives null and no replacement object
            // exists.
            var placed = Play.Make<Placed>();
            Assert.Same(placed, Placed.Instance);
            var solo = Solo.Instance;
            EngineHost.LoadScene(Scenes.Title);
            Assert.Null(Placed.Instance);
            Assert.Same(solo, Solo.Instance);
            Object.Destroy(solo.gameObject);
            EngineHost.Step();
            Assert.Null(Solo.Instance);
            Assert.Null(Object.FindObjectOfType<Solo>());
        }

        [Fact]
        public void HsvConversionsAgreeBothWays()
        {
            (float r, float g, float b, double hue)[] cases = { (1, 0, 0, 0), (1, 1, 0, 60), (0, 1, 0, 120), (0, 1, 1, 180), (0, 0, 1, 240), (1, 0, 1, 300), (1, 127 / 255f, 0, 29.88) };
            // Each case is a fully saturated, full-value colour with its hue in degrees. The last
            // has green 127/255, so hue = 60 × 127/255 ≈ 29.88.
            foreach ((float r, float g, float b, double hue) in cases)
            {
                var hsv = HSVUtil.ConvertRgbToHsv(new Color(r, g, b));
                Assert.Equal((hue, 1.0, 1.0), (Math.Round(hsv.H, 2), hsv.S, hsv.V));
                // Converting back with alpha 0.5 must reproduce the same colour exactly.
                Assert.Equal(new Color(r, g, b, 0.5f), HSVUtil.ConvertHsvToRgb(hsv.H, hsv.S, hsv.V, 0.5f));
            }
            // Grey has no saturation and hue 0, and its value is expected as 127/255 rather than
            // 0.5. With zero saturation the hue of 90 is ignored and the result is plain grey at
            // 0.25.
            var grey = HSVUtil.ConvertRgbToHsv(new Color(0.5f, 0.5f, 0.5f));
            Assert.Equal((0.0, 0.0, 127 / 255.0), (grey.H, grey.S, grey.V));
            Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1f), HSVUtil.ConvertHsvToRgb(90, 0, 0.25, 1f));
        }
    }
}
