/*
 * Records one invocation of a scheduled method: start and end times, result or exception, and
 * whether it finished.
 */
using System;

namespace TaldaLor.CityInterfaceAgent
{
    public class TimerCallState
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public TimerCallMethod Method = null;
        public Exception Exception = null;
        public object Result = null;
        public bool IsFinished = false;
    }
}
