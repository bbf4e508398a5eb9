/*
 * Runs inside a site's AppDomain, finds scheduled methods by reflection and calls them from a
 * polling loop. Initialize loads each *.dll in the domain's base folder. It records each public
 * instance method carrying a TimerCallMethodAttribute on an exported type carrying a
 * TimerCallAttribute, and reads Period, Timeout and AllowReentrant where present. Start launches a
 * long-running task that checks each method with NeedInvoke and passes due ones to Invoke, which
 * runs them on pool tasks. Stop clears the running flag and waits for the loop to set _isStoped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace TaldaLor.CityInterfaceAgent
{
    public class TimerSiteRemote : MarshalByRefObject
    {
        // Lives as long as its domain, however long the owning domain goes without calling it.
        public override object InitializeLifetimeService() { return null; }

        private Dictionary<Type, object> _objects = new Dictionary<Type, object>();
        private List<TimerCallMethod> _methods = new List<TimerCallMethod>();

        private bool _isRunning = false;
        // A loop that was never started counts as stopped, so Stop does not wait for it.
        private bool _isStoped = true;

        public bool IsRuning { get { return _isRunning; } }

        public bool IsStoped { get { return _isStoped; } }

        public TimerCallMethod[] Methods { get { return _methods.ToArray(); } }

        public void Initialize()
        {
            foreach (string binAssembly in Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    // Any exception while loading or scanning a file is swallowed by the outer
                    // catch, and the scan moves on to the next file; methods already added from
                    // that file stay registered.
                    Assembly assembly = Assembly.LoadFile(binAssembly);
                    foreach (Type type in assembly.GetExportedTypes())
                    {
                        if (type == null)
                            continue;

                        bool existsTimerAttribute = false;
                        foreach (object customAttribute in type.GetCustomAttributes(false))
                        {
                            // Attributes are compared by type name, not by type identity, so an
                            // attribute class with this name from any assembly qualifies.
                            if (customAttribute.GetType().Name == "TimerCallAttribute")
                            {
                                existsTimerAttribute = true;
                                break;
                            }
                        }

                        if (!existsTimerAttribute)
                            continue;

                        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                        {
                            // dynamic reads the attribute's properties without a compile-time
                            // reference to its type; a missing or mistyped property throws at run
                            // time, and the matching catch keeps the default.
                            dynamic customAttribute = null;
                            bool existsTimerMethodAttribute = false;
                            foreach (object customAttr in method.GetCustomAttributes(false))
                            {
                                if (customAttr.GetType().Name == "TimerCallMethodAttribute")
                                {
                                    existsTimerMethodAttribute = true;
                                    customAttribute = customAttr;
                                    break;
                                }
                            }

                            if (!existsTimerMethodAttribute)
                                continue;

                            TimerCallMethod tcm = new TimerCallMethod()
                            {
                                Type = type,
                                MethodInfo = method
                            };

                            try
                            {
                                tcm.Period = customAttribute.Period;
                            }
                            catch
                            { }

                            try
                            {
                                tcm.Timeout = customAttribute.Timeout;
                            }
                            catch
                            { }

                            try
                            {
                                tcm.AllowReentrant = customAttribute.AllowReentrant;
                            }
                            catch
                            { }

                            _methods.Add(tcm);
                        }
                    }
                }
                catch
                { }
            }
        }

        public void Start()
        {
            _isRunning = true;
            _isStoped = false;
            Task.Factory.StartNew(new Action(() =>
            {
                // Reset after each invocation keeps the loop polling fast while work is due;
                // SpinOnce backs off further on each idle pass.
                SpinWait sp = new SpinWait();
                while (_isRunning)
                {
                    foreach (TimerCallMethod tcm in _methods)
                    {
                        if (NeedInvoke(tcm))
                        {
                            Invoke(tcm);
                            sp.Reset();
                        }
                    }

                    sp.SpinOnce();
                }
                _isStoped = true;
            }), TaskCreationOptions.LongRunning);
        }

        public bool Stop(int millisecondsTimeout)
        {
            _isRunning = false;
            // Returns false if the loop has not exited within the timeout. Methods already handed
            // to Invoke keep running on their own tasks either way.
            return SpinWait.SpinUntil(() => _isStoped, millisecondsTimeout);
        }

        /// <summary>
        /// Returns the instance cached for the type if there is one, otherwise a new one from its
        /// parameterless constructor.
        /// </summary>
        private object GetObject(Type type)
        {
            object instance = null;
            if (_objects.TryGetValue(type, out instance))
                return instance;

            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// A method that has never run is due at once. A reentrant method is due a Period after the
        /// last run started, even if that run is still going. A non-reentrant method is due only
        /// after the last run finished and a Period has passed since it ended. With a 1 s Period
        /// and a run from t=0 s to t=3 s, a reentrant method is due at t=1 s and a non-reentrant
        /// one at t=4 s.
        /// </summary>
        private bool NeedInvoke(TimerCallMethod tcm)
        {
            if (!tcm.Enabled)
                return false;

            if (tcm.LastState == null)
                return true;

            if (tcm.AllowReentrant)
            {
                if (DateTime.Now - tcm.Period >= tcm.LastState.StartTime)
                    return true;
            }
            else
            {
                if (!tcm.LastState.IsFinished)
                    return false;

                if (DateTime.Now - tcm.Period >= tcm.LastState.EndTime)
                    return true;
            }

            return false;
        }

        private void Invoke(TimerCallMethod tcm)
        {
            object instance = GetObject(tcm.Type);

            // Non-reentrant methods receive the previous run's Result as their argument; reentrant
            // ones get null, since several of their runs may overlap.
            object lastResult = null;
            if (!tcm.AllowReentrant && tcm.LastState != null)
                lastResult = tcm.LastState.Result;

            // LastState is set before the task starts, so the next pass of the loop already sees
            // this run and NeedInvoke does not start the method again.
            TimerCallState tcs = new TimerCallState() { Method = tcm, StartTime = DateTime.Now };
            tcm.LastState = tcs;
            // Locked because pool tasks remove entries from the list while this loop adds them.
            lock (tcm.CurrentStates)
            {
                tcm.CurrentStates.Add(tcs);
            }

            Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    // Exactly one argument is passed, so a method with a different parameter count
                    // throws, and that exception ends up in tcs.Exception like any other failure.
                    tcs.Result = tcm.MethodInfo.Invoke(instance, new object[] { lastResult });
                }
                catch (Exception ex)
                {
                    tcs.Exception = ex;
                }

                // EndTime is assigned before IsFinished, the flag NeedInvoke checks before it
                // reads EndTime.
                tcs.EndTime = DateTime.Now;
                tcs.IsFinished = true;

                lock (tcm.CurrentStates)
                {
                    tcm.CurrentStates.Remove(tcs);
                }
            }), TaskCreationOptions.PreferFairness);
        }
    }
}
