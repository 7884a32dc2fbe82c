using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SyreVik.Util
{
    /// <summary>
    /// Calls each action once after its delay (by Time.time, in Update); StopTimer drops all pending.
    /// </summary>
    public class AlarmTimer : MonoBehaviour
    {
        private class Alarm
        {
            public float DueTime;
            public System.Action Action;
        }

        private List<Alarm> mAlarms = new List<Alarm>();

        /// <summary>
        /// The timer on this object, added on first use.
        /// </summary>
        public static AlarmTimer GetTimer(GameObject go)
        {
            AlarmTimer timer = go.GetComponent<AlarmTimer>();
            if (timer == null)
            {
                timer = go.AddComponent<AlarmTimer>();
            }
            return timer;
        }

        public void StartTimer(float seconds, System.Action action)
        {
            mAlarms.Add(new Alarm { DueTime = Time.time + seconds, Action = action });
        }

        public void StopTimer()
        {
            mAlarms.Clear();
        }

        /// <summary>
        /// Fires the alarms due this frame, earliest first (ties in start order). Alarms started
        /// while firing wait for a later frame; an alarm stopped while firing does not fire.
        /// </summary>
        void Update()
        {
            List<Alarm> due = mAlarms.Where(a => a.DueTime <= Time.time).OrderBy(a => a.DueTime).ToList();
            foreach (Alarm alarm in due)
            {
                if (mAlarms.Remove(alarm))
                {
                    alarm.Action();
                }
            }
        }
    }
}
