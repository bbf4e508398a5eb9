/*
 * Tests the machinery that runs marked methods from site libraries. TimerInvokeMamanger reads the
 * IIS config named by IIS_APPLICATIONHOST_CONFIG and keeps a TimerSiteDomain per site in a static
 * list. It starts, stops or drops that domain as the site's state changes or the site disappears.
 * A copied example library logs each call's count, which shows the period and the result handed
 * from call to call. NeedInvoke's timing rule and TimerSiteRemote's reading of the marking
 * attributes are tested separately, through reflection and a class in this library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class TimerInvokeTests
    {
        /// <summary>
        /// Static and Instance together let one set of flags reach both the manager's static fields
        /// and the domain's instance field.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static void WriteConfig(string path, int? state)
        {
            // A null state writes no site at all, which the manager treats as the site being
            // removed. Otherwise the config holds one site with id 41 and the given state.
            string site = state == null ? "" : "<site name=\"TimerTest\" id=\"41\" state=\"" + state + "\"><application path=\"/\">"
                + "<virtualDirectory path=\"/\" physicalPath=\"site\" /></application><bindings>"
                + "<binding protocol=\"http\" bindingInformation=\"*:48041:\" /></bindings></site>";
            File.WriteAllText(path, "<configuration><system.applicationHost><sites>" + site + "</sites></system.applicationHost></configuration>");
        }

        static void Until(Func<bool> done, string what)
        {
            // Only the sleeps are counted, so the test fails once about 5 s of 20 ms pauses pass
            // without done() turning true.
            for (int waited = 0; !done(); waited += 20)
            {
                Assert.True(waited < 5000, what);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Returns the first space-separated word of each log line, which is the call's count;
        /// blank lines are dropped.
        /// </summary>
        static string[] Counts(string log)
        {
            // Before the first call the log does not exist yet, which counts as no lines.
            if (!File.Exists(log))
                return new string[0];
            // Shared for writing, so the site's method can append while this reads.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(' ')[0]).ToArray();
        }

        [Fact]
        public void SiteLibraryMethodRunsOnItsPeriodUntilSiteStopsOrGoes()
        {
            string root = Path.Combine(Path.GetTempPath(), "timerinvoke-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(root, "site", "CityInterface", "bin");
            string config = Path.Combine(root, "applicationHost.config");
            string log = Path.Combine(bin, "timersite.log");
            string oldConfig = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
            // Setting this after each config rewrite makes the manager rescan without waiting, and
            // the 5 s limits in Until depend on that.
            var kick = (AutoResetEvent)typeof(TimerInvokeMamanger).GetField("_kickIdle", Private).GetValue(null);
            var domains = (List<TimerSiteDomain>)typeof(TimerInvokeMamanger).GetField("_siteDomains", Private).GetValue(null);
            Func<string[]> lines = () => Counts(log);
            // The scan thread adds to the list, so it is read from a copy.
            Func<TimerSiteDomain> mine = () => domains.ToArray().FirstOrDefault(d => d != null && d.SiteInfo.ID == 41);
            Directory.CreateDirectory(bin);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/iis/sites/Default/CityInterface/bin/TimerSiteExample.dll"),
                Path.Combine(bin, "TimerSiteExample.dll"));
            WriteConfig(config, 4);
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", config);
            try
            {
                TimerInvokeMamanger.Start();
                Until(() => mine() != null, "site domain made");
                TimerSiteDomain domain = mine();
                // The domain's AppDomain is kept so the test can later prove it was unloaded.
                var appDomain = (AppDomain)typeof(TimerSiteDomain).GetField("_siteDomain", Private).GetValue(domain);
                // With state 4 the site gets a domain but nothing runs, and the agent library is
                // not copied into its bin.
                Assert.False(domain.IsRunning);
                Assert.False(File.Exists(Path.Combine(bin, "CityInterfaceAgent.dll")));
                Assert.True(TimerInvokeMamanger.Stop(5000));

                // The same TimerSiteDomain survives Stop and the next Start, since every later
                // check uses the object found above.
                WriteConfig(config, 2);
                TimerInvokeMamanger.Start();
                // Called at once, then a period (1 s) after the last call ended, each time with the previous result.
                Until(() => lines().Length >= 2, "two timed calls");
                Assert.Equal(new[] { "1", "2" }, lines().Take(2));

                WriteConfig(config, 4);
                kick.Set();
                Until(() => domain.IsStoped, "site stopped with state 4");
                // Records the lines so far, e.g. 3. After the restart the next line must read 4,
                // so the count carries on instead of starting again at 1.
                int count = lines().Length;

                WriteConfig(config, 2);
                kick.Set();
                Until(() => lines().Length > count, "site started again with state 2");
                Assert.Equal((count + 1).ToString(), lines()[count]);

                WriteConfig(config, null);
                kick.Set();
                Until(() => mine() == null, "removed site dropped");
                Assert.False(domain.IsRunning);
                // An unloaded AppDomain throws AppDomainUnloadedException on FriendlyName, which
                // proves that dropping the site unloaded it.
                Assert.Throws<AppDomainUnloadedException>(() => appDomain.FriendlyName);
                // Disposing a site already unloaded does not unload its domain again.
                domain.Dispose();
                Assert.True(TimerInvokeMamanger.Stop(5000));
            }
            finally
            {
                // Stops again so a failed assertion does not leave the scan running against a
                // deleted folder, then restores the variable and removes the files.
                TimerInvokeMamanger.Stop(5000);
                Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", oldConfig);
                Directory.Delete(root, true);
            }
        }

        [Theory]
        [InlineData(false, false, false, false, 0, 0, false)] // disabled
        [InlineData(true, false, false, false, 0, 0, true)]   // never called
        [InlineData(true, true, true, false, 1500, 0, true)]  // reentrant: a period after the last start, though still running
        [InlineData(true, true, true, true, 500, 400, false)] // reentrant: within a period of the last start
        [InlineData(true, true, true, true, 1500, 500, true)] // reentrant: timed from the start, not the end
        [InlineData(true, true, false, false, 5000, 0, false)] // no reentry: still running
        [InlineData(true, true, false, true, 1500, 500, false)] // no reentry: within a period of the end
        [InlineData(true, true, false, true, 2500, 1500, true)]
        public void NeedInvokeTimesReentrantFromStartOthersFromEnd(bool enabled, bool called, bool reentrant, bool finished,
            int startAgoMs, int endAgoMs, bool expected)
        {
            // Each row reads: enabled, called before, reentrant, last call finished, start and end
            // in ms ago, expected. With a 1 s period, a reentrant method counts from the last
            // start, so a start 1500 ms ago runs even while the call is still running. Other
            // methods count from the last end: an end 500 ms ago waits, an end 1500 ms ago runs,
            // and they never run while still running.
            DateTime now = DateTime.Now;
            var tcm = new TimerCallMethod { Enabled = enabled, AllowReentrant = reentrant, Period = TimeSpan.FromSeconds(1) };
            if (called)
                tcm.LastState = new TimerCallState { StartTime = now.AddMilliseconds(-startAgoMs), EndTime = now.AddMilliseconds(-endAgoMs), IsFinished = finished };
            // NeedInvoke is private, so it is called by reflection on a fresh TimerSiteRemote.
            var needInvoke = typeof(TimerSiteRemote).GetMethod("NeedInvoke", Private);
            Assert.Equal(expected, needInvoke.Invoke(new TimerSiteRemote(), new object[] { tcm }));
        }

        [Fact]
        public void AttributePropertyMissingOrMistypedKeepsDefault()
        {
            // Scans this domain's base folder, which holds this test library with the marked class below.
            var remote = new TimerSiteRemote();
            // Initialize fills Methods from the base folder. Single also proves that NotMarked,
            // which lacks the method attribute, is not picked.
            remote.Initialize();
            TimerCallMethod tcm = remote.Methods.Single(m => m.Type.Name == nameof(DefaultsJob));
            Assert.Equal(nameof(DefaultsJob.Run), tcm.MethodInfo.Name);
            // Period was given as the string "5", which would mean 5 s if it were read; 1 s shows
            // the default was kept.
            Assert.Equal(TimeSpan.FromSeconds(1), tcm.Period);
            Assert.Null(tcm.Timeout);
            Assert.True(tcm.AllowReentrant);
        }
    }

    // Attributes matched by name, as a site library brings them: Period mistyped, Timeout missing.
    public class TimerCallAttribute : Attribute { }

    public class TimerCallMethodAttribute : Attribute
    {
        public string Period { get; set; }
        public bool AllowReentrant { get; set; }
    }

    [TimerCall]
    public class DefaultsJob
    {
        [TimerCallMethod(Period = "5", AllowReentrant = true)]
        public object Run(object lastResult) { return lastResult; }
        public object NotMarked(object lastResult) { return lastResult; }
    }
}
