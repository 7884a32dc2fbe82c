/*
 * Checks rules of the framework's utility classes: weighted spawn values, the alarm timer's firing
 * order and stop, the recycle pool, a position tween's finish callback and the localization
 * fallback. Each test starts from Play.Bare and drives frames through EngineHost.
 */
using System.Collections.Generic;
using System.Linq;
using SyreVik.Framework;
using SyreVik.Localization;
using SyreVik.Util;
using SyreVik.Util.Animation;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules under the game's own framework classes.
    /// </summary>
    public class FrameworkRulesTests
    {
        /// <summary>
        /// Receives the tween's finish message. Done is private and is reached only by its name
        /// through callWhenFinished, counting each call.
        /// </summary>
        public class Recorder : MonoBehaviour
        {
            public int Calls;

            private void Done()
            {
                Calls++;
            }
        }

        [Fact]
        public void SpawnTableIsReadOnceAndPicksByWeight()
        {
            Play.Bare();
            // Draws 2000 values for key 2. Only 2 and 4 come back, with 4 in 120–280 draws, about
            // 6 to 14 percent.
            Dictionary<int, int> counts = Enumerable.Range(0, 2000)
                .Select(_ => NewBlockListLoader.GetNewBlockValue(2))
                .GroupBy(v => v).ToDictionary(g => g.Key, g => g.Count());

            Assert.Equal(new[] { 2, 4 }, counts.Keys.OrderBy(v => v));
            Assert.InRange(counts[4], 120, 280);
            // A key missing from the table throws rather than returning a default.
            Assert.Throws<KeyNotFoundException>(() => NewBlockListLoader.GetNewBlockValue(3));
        }

        [Fact]
        public void AlarmTimerFiresEarliestFirstOnceAndStopDropsPending()
        {
            Play.Bare();
            GameObject go = new GameObject("Timer");
            // GetTimer returns one timer per GameObject. Timers fire in order of due time, and
            // equal delays fire in the order started, so b precedes c.
            AlarmTimer timer = AlarmTimer.GetTimer(go);
            List<string> fired = new List<string>();
            timer.StartTimer(0.1f, () => fired.Add("b"));
            timer.StartTimer(0.05f, () => fired.Add("a"));
            timer.StartTimer(0.1f, () => fired.Add("c"));

            Assert.Same(timer, AlarmTimer.GetTimer(go));
            EngineHost.Run(0.06f);
            Assert.Equal(new[] { "a" }, fired);
            EngineHost.Run(0.2f);
            Assert.Equal(new[] { "a", "b", "c" }, fired);

            // Stopping from inside a callback drops the other 0.02 s timer and the 0.5 s one,
            // leaving the count at 3.
            timer.StartTimer(0.02f, () => timer.StopTimer());
            timer.StartTimer(0.02f, () => fired.Add("stopped while firing"));
            timer.StartTimer(0.5f, () => fired.Add("stopped"));
            EngineHost.Run(1f);
            Assert.Equal(3, fired.Count);
        }

        [Fact]
        public void RecyclePoolReusesHiddenInstancesAndDropsDestroyedOnes()
        {
            Play.Bare();
            RecycleableManager manager = GameManager.GetFramework<RecycleableManager>();
            // Caches are keyed by resource path, so asking for the same path returns the same
            // cache.
            RecycleableCache<Slot> cache = manager.GetCache<Slot>("Prefabs/UI/Game/Slot");
            Slot first = cache.Generator();
            Slot second = cache.Generator();

            Assert.NotSame(first, second);
            Assert.Same(cache, manager.GetCache<Slot>("Prefabs/UI/Game/Slot"));
            // A recycled instance is hidden, then handed out again and reactivated by the next
            // Generator call.
            cache.Recycle(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, cache.Generator());
            Assert.True(first.gameObject.activeSelf);

            // An instance destroyed while pooled is skipped, and a new one is made.
            cache.Recycle(second);
            UnityEngine.Object.Destroy(second.gameObject);
            EngineHost.Step();
            Slot third = cache.Generator();
            Assert.True(third != null && third != second);
        }

        [Fact]
        public void TweenReachesItsEndThenCallsBackOnceAndStops()
        {
            Play.Bare();
            GameObject go = new GameObject("Tweened");
            Recorder recorder = go.AddComponent<Recorder>();
            TweenPosition tween = TweenPosition.Begin(go, 0.1f, new Vector3(10f, 0f, 0f));
            // At 0.06 s of 0.1 s the tween is mid-way. After the end it sits exactly at (10, 0,
            // 0), has sent Done once and has disabled itself.
            tween.eventReceiver = go;
            tween.callWhenFinished = "Done";

            EngineHost.Run(0.06f);
            Assert.InRange(go.transform.localPosition.x, 1f, 9f);
            Assert.Equal(0, recorder.Calls);
            EngineHost.Run(0.5f);
            Assert.Equal(new Vector3(10f, 0f, 0f), go.transform.localPosition);
            Assert.Equal(1, recorder.Calls);
            Assert.False(tween.enabled);
        }

        [Fact]
        public void AMissingLocalizationKeyShowsItself()
        {
            Play.Bare();
            // An unknown key comes back as itself.
            Assert.Equal("NO_SUCH_KEY", WelviraLocalization.Localize("NO_SUCH_KEY"));
        }
    }
}
