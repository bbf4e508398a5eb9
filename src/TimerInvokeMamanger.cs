/*
 * Runs a background loop that keeps one TimerSiteDomain per enumerated site. Each pass lists the
 * current sites and matches them to known domains with SiteInfo's ==. It creates and initializes
 * domains for new sites, gives fresh SiteInfo to known ones so they start or stop by state, and
 * unloads domains whose site no longer appears. Passes repeat every ten seconds, or after a minute
 * when enumeration throws. Stop ends this loop first, then stops every domain within the same time
 * budget.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace TaldaLor.CityInterfaceAgent
{
    public static class TimerInvokeMamanger
    {
        /// <summary>
        /// Signalled by Stop so the loop leaves its 10 s or 60 s wait at once instead of sleeping
        /// it out.
        /// </summary>
        private static AutoResetEvent _kickIdle = new AutoResetEvent(false);

        private static List<TimerSiteDomain> _siteDomains = new List<TimerSiteDomain>();

        private static bool _isRunning = false;
        /// <summary>
        /// Set by the loop task only after it leaves the while, so Stop can tell the loop no longer
        /// touches _siteDomains.
        /// </summary>
        private static bool _isStoped = false;

        public static void Start()
        {
            _isRunning = true;
            _isStoped = false;
            Task.Factory.StartNew(new Action(() =>
            {
                while (_isRunning)
                {
                    SiteInfo[] currentSiteInfos = null;
                    try
                    {
                        currentSiteInfos = Utilties.EnumSiteInfo();
                    }
                    catch
                    {
                        // Enumeration failed: wait up to a minute and retry, leaving the known
                        // domains untouched for this pass.
                        _kickIdle.WaitOne(60000, true);
                        continue;
                    }
                    foreach (SiteInfo siteInfo in currentSiteInfos)
                    {
                        TimerSiteDomain siteDomain = null;
                        foreach (TimerSiteDomain knownDomain in _siteDomains)
                        {
                            // SiteInfo's == compares ID, bindings, Https and virtual path, so a
                            // fresh enumeration finds the domain of the same site.
                            if (knownDomain.SiteInfo == siteInfo)
                            {
                                siteDomain = knownDomain;
                                break;
                            }
                        }

                        if (siteDomain == null)
                        {
                            siteDomain = new TimerSiteDomain(siteInfo);
                            siteDomain.Initialize();
                            // Like a known site, a new one runs only while its State is 2.
                            siteDomain.UpdateSiteInfo(siteInfo);
                            _siteDomains.Add(siteDomain);
                        }
                        else
                            siteDomain.UpdateSiteInfo(siteInfo);
                    }

                    // Domains whose site is absent from this enumeration are collected first,
                    // because _siteDomains cannot be modified while it is being enumerated.
                    List<TimerSiteDomain> unnormals = new List<TimerSiteDomain>();
                    foreach (TimerSiteDomain siteDomain in _siteDomains)
                    {
                        SiteInfo siteInfo = null;
                        foreach (SiteInfo currentSiteInfo in currentSiteInfos)
                        {
                            if (currentSiteInfo == siteDomain.SiteInfo)
                            {
                                siteInfo = currentSiteInfo;
                                break;
                            }
                        }

                        if (siteInfo != null) continue;

                        unnormals.Add(siteDomain);
                    }

                    foreach (TimerSiteDomain unnormal in unnormals)
                    {
                        // Stopping before unloading gives the remote loop up to 2 s to exit before
                        // its AppDomain is torn down.
                        if (unnormal.IsRunning)
                            unnormal.Stop(2000);

                        unnormal.Uninitialize();
                        _siteDomains.Remove(unnormal);
                    }

                    _kickIdle.WaitOne(10000, true);
                }
                _isStoped = true;
            }));
        }

        public static bool Stop(int millisecondsTimeout)
        {
            _isRunning = false;
            _kickIdle.Set();
            
            // One stopwatch covers both waits. With a 5000 ms timeout and a loop that takes 3000
            // ms to stop, about 2000 ms are left for the domains.
            Stopwatch sw = Stopwatch.StartNew();
            if (!SpinWait.SpinUntil(() => _isStoped, millisecondsTimeout))
                return false;

            foreach (TimerSiteDomain siteDomain in _siteDomains)
            {
                // A timeout of 0 only tells each remote loop to end; the polling loop below does
                // the waiting.
                siteDomain.Stop(0);
            }

            SpinWait sp = new SpinWait();
            while (sw.ElapsedMilliseconds < millisecondsTimeout)
            {
                bool allStoped = true;
                foreach (TimerSiteDomain siteDomain in _siteDomains)
                {
                    if (!siteDomain.IsStoped)
                    {
                        allStoped = false;
                        break;
                    }
                }

                if (allStoped)
                    return true;

                sp.SpinOnce();
            }

            return false;
        }
    }
}
