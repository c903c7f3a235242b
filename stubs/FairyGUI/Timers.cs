// A small replacement of FairyGUI (not FairyGUI's code): timers ticked every frame, in real time, by a kept
// object of their own. One timer a callback: adding it again starts it anew.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void TimerCallback(object param);

    public class Timers
    {
        class Timer
        {
            public float interval, elapsed;
            public int repeat;
            public TimerCallback callback;
            public object param;
        }

        static Timers _inst;
        readonly List<Timer> timers = new List<Timer>();

        public static Timers inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Timers();
                    GameObject engine = new GameObject("[FairyGUI.Timers]");
                    Object.DontDestroyOnLoad(engine);
                    engine.AddComponent<TimersEngine>();
                }
                return _inst;
            }
        }

        internal static void Reset()
        {
            _inst = null;
        }

        /// <summary>repeat 0 repeats for ever.</summary>
        public void Add(float interval, int repeat, TimerCallback callback, object param = null)
        {
            Timer timer = timers.Find(t => t.callback == callback);
            if (timer == null)
            {
                timer = new Timer { callback = callback };
                timers.Add(timer);
            }
            timer.interval = interval;
            timer.repeat = repeat;
            timer.param = param;
            timer.elapsed = 0;
        }

        public void Remove(TimerCallback callback)
        {
            timers.RemoveAll(t => t.callback == callback);
        }

        internal void Update(float deltaTime)
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (!timers.Contains(timer))
                    continue;
                timer.elapsed += deltaTime;
                if (timer.elapsed < timer.interval - 0.0001f)
                    continue;
                timer.elapsed -= timer.interval;
                if (timer.repeat > 0 && --timer.repeat == 0)
                    timers.Remove(timer);
                timer.callback(timer.param);
            }
        }
    }

    public class TimersEngine : MonoBehaviour
    {
        void Update()
        {
            Timers.inst.Update(Time.unscaledDeltaTime);
        }
    }
}
