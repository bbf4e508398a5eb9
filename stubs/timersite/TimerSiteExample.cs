// Stand-in for a site's own library in its CityInterface\bin folder (the host's part). It defines the two
// attributes the agent matches by name (TimerCallAttribute on a class, TimerCallMethodAttribute with Period,
// Timeout and AllowReentrant on a method) and one marked class: its timed method counts on from the previous
// result and appends "count time" to timersite.log beside the library (the site domain's base folder).
using System;
using System.IO;

namespace TimerSiteExample
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TimerCallAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class TimerCallMethodAttribute : Attribute
    {
        public TimerCallMethodAttribute(double periodSeconds)
        {
            Period = TimeSpan.FromSeconds(periodSeconds);
        }

        public TimeSpan Period { get; private set; }

        /// <summary>Seconds; 0 means no timeout.</summary>
        public double TimeoutSeconds { get; set; }

        public TimeSpan? Timeout
        {
            get { return TimeoutSeconds > 0 ? TimeSpan.FromSeconds(TimeoutSeconds) : (TimeSpan?)null; }
        }

        public bool AllowReentrant { get; set; }
    }

    [TimerCall]
    public class CounterJob
    {
        [TimerCallMethod(1)]
        public int Count(object lastResult)
        {
            int count = (lastResult is int ? (int)lastResult : 0) + 1;
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "timersite.log"),
                count + " " + DateTime.Now.ToString("HH:mm:ss.fff") + Environment.NewLine);
            return count;
        }
    }
}
