/*
 * Holds one scheduled method: its reflected type and method, its timing options, and the run
 * states the polling loop reads to decide when to invoke it again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace TaldaLor.CityInterfaceAgent
{
    public class TimerCallMethod
    {
        public Type Type = null;
        public MethodInfo MethodInfo = null;
        public TimeSpan Period = TimeSpan.FromSeconds(1);
        public TimeSpan? Timeout = null;
        public bool AllowReentrant = false;
        public bool Enabled = true;

        public List<TimerCallState> CurrentStates = new List<TimerCallState>();
        public TimerCallState LastState = null;
    }
}
