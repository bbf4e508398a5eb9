/*
 * Runs the agent's hosting paths end to end in a throwaway environment. Each test gets its own
 * temp folder, and the constructor points IIS_APPLICATIONHOST_CONFIG at a config with no sites and
 * SC_STANDIN_ROOT inside that folder; Dispose restores both variables and deletes the folder. The
 * console test drives ConsoleService.Run on a thread through a fake Console.In, then reaches the
 * open host over WCF with AgentHostClient and a subscribed WatcherClient. The other tests install
 * and remove a copied program as a service through ServiceToolEx, launch a copy without a config
 * under mono, and call AgentHost's error paths and PostTrace directly with fake subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using TaldaLor.CityInterfaceAgent.Client;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    // The tests' config carries the program's WCF sections on ports 97xx (see the csproj).
    public class ServiceHostTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test works in its own uniquely named
        /// folder, which Dispose removes recursively.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "i7-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds each variable's value from before SetEnv changed it, or null when it was unset.
        /// Dispose writes these back, and writing null removes the variable again.
        /// </summary>
        private readonly Dictionary<string, string> _env = new Dictionary<string, string>();

        public ServiceHostTests()
        {
            Directory.CreateDirectory(_temp);
            // No IIS sites, so the service's work finds nothing to watch or call.
            var iis = Path.Combine(_temp, "applicationHost.config");
            File.WriteAllText(iis, "<configuration><system.applicationHost><sites/></system.applicationHost></configuration>");
            SetEnv("IIS_APPLICATIONHOST_CONFIG", iis);
            // Points under _temp, so anything kept there is deleted with the folder in Dispose.
            SetEnv("SC_STANDIN_ROOT", Path.Combine(_temp, "sc"));
        }

        private void SetEnv(string name, string value)
        {
            // Saves the old value before overwriting it. A second SetEnv on the same name would
            // save the first test value instead of the original, so each name is set once.
            _env[name] = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
        }

        public void Dispose()
        {
            foreach (var pair in _env) Environment.SetEnvironmentVariable(pair.Key, pair.Value);
            Directory.Delete(_temp, true);
        }

        /// <summary>
        /// Callbacks skip the caller's synchronization context and may run at the same time on
        /// several WCF threads. That is why OnTrace and WaitFor share Items under a lock, and why
        /// the test thread can block in WaitFor while traces arrive.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        class Watcher : Client.IWatcherCallback
        {
            public readonly List<Client.TraceItem> Items = new List<Client.TraceItem>();
            /// <summary>
            /// Set by OnStop, which the test expects to be called once the console host shuts down.
            /// </summary>
            public readonly ManualResetEventSlim Stopped = new ManualResetEventSlim();
            public void OnTestAlive() { }
            public void OnTrace(Client.TraceItem item) { lock (Items) Items.Add(item); }
            public void OnStop() { Stopped.Set(); }

            /// <summary>
            /// Polls every 20 ms for up to 5 s and returns the first matching trace in arrival
            /// order. On timeout it returns null, which the callers turn into a failed
            /// Assert.NotNull.
            /// </summary>
            public Client.TraceItem WaitFor(Func<Client.TraceItem, bool> match)
            {
                for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < 5000; Thread.Sleep(20))
                    lock (Items)
                    {
                        var item = Items.Find(i => match(i));
                        if (item != null) return item;
                    }
                return null;
            }
        }

        // Console.In for ConsoleService: ReadLine blocks until Enter is "pressed".
        class Keyboard : TextReader
        {
            public readonly ManualResetEventSlim Enter = new ManualResetEventSlim();
            /// <summary>
            /// Enter stays set once set, so every later ReadLine returns at once; this is why the
            /// finally block can set it again without harm.
            /// </summary>
            public override string ReadLine() { Enter.Wait(); return ""; }
        }

        [Fact]
        public void ConsoleHostServesTheMonitorOverWcfUntilEnter()
        {
            // Console In and Out are swapped for the run and put back in finally. The captured
            // output is checked for the startup line at the end.
            var keyboard = new Keyboard();
            var output = new StringWriter();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            Console.SetIn(keyboard);
            Console.SetOut(output);
            var console = new Thread(ConsoleService.Run);
            try
            {
                console.Start();
                // ServiceHost is null until the host is built, hence the ?. operator. After 5 s
                // the loop gives up, and the TestAlive call below fails instead.
                for (var sw = Stopwatch.StartNew(); AgentService.ServiceHost?.State != CommunicationState.Opened && sw.ElapsedMilliseconds < 5000;)
                    Thread.Sleep(20);

                new AgentHostClient().TestAlive();
                var watcher = new Watcher();
                var client = new WatcherClient(new InstanceContext(watcher));
                // Subscribes with this process's id. After Welcome, the watcher is expected to
                // receive a trace naming the base address on the test port 9730.
                client.Subscribe(Process.GetCurrentProcess().Id);
                client.Welcome(Process.GetCurrentProcess().Id);
                Assert.NotNull(watcher.WaitFor(i => i.Message.Contains("http://localhost:9730/CityInterfaceAgent/")));

                // A Warn trace must reach the subscriber with its message, Warn level and category
                // unchanged.
                TraceManager.Warn("测试消息", "测试");
                var pushed = watcher.WaitFor(i => i.Message == "测试消息");
                Assert.NotNull(pushed);
                Assert.Equal(Client.TraceType.Warn, pushed.Level);
                Assert.Equal("测试", pushed.Category);

                // Pressing Enter ends ConsoleService.Run. The thread must then finish within 10 s,
                // the watcher must get OnStop, and the host must end up Closed.
                keyboard.Enter.Set();
                Assert.True(console.Join(10000));
                Assert.True(watcher.Stopped.Wait(5000));
                Assert.Equal(CommunicationState.Closed, AgentService.ServiceHost.State);
                Assert.Contains("[信息][系统]: 正在启动服务", output.ToString());
            }
            finally
            {
                // Sets Enter again so the console thread also ends when an assertion failed
                // earlier. The Join is bounded by 10 s.
                keyboard.Enter.Set();
                console.Join(10000);
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                // A stopped TraceManager drops its queue; give later tests in this process a fresh one.
                typeof(TraceManager).GetField("traceQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .SetValue(null, new System.Collections.Concurrent.BlockingCollection<TraceItem>());
                TraceManager.ConsoleLevelFlag = TraceType.Off;
            }
        }

        [Fact]
        public void ServiceCommandsInstallStartStopAndUninstallThroughSc()
        {
            // The program with the tests' config (ports 97xx), so a service installed on this machine is left alone.
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var folder = Directory.CreateDirectory(Path.Combine(_temp, "bin")).FullName;
            foreach (var file in Directory.GetFiles(bin))
                if (!file.EndsWith(".config")) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(folder, "CityInterfaceAgent.exe.config"));
            var exe = Path.Combine(folder, "CityInterfaceAgent.exe");
            const string name = "CityInterfaceAgentTest";

            // The name must be free before installing. StartService returns null for a service
            // that does not exist, and non-null once it is installed.
            Assert.False(ServiceToolEx.IsServiceExist(name));
            Assert.Null(ServiceToolEx.StartService(name));
            Assert.True(ServiceToolEx.InstallService(exe, name, "测试服务", "", "测试"));
            Assert.True(ServiceToolEx.IsServiceExist(name));
            try
            {
                // In the retry loop below, the when filter turns false after 10 s, so the last
                // exception escapes and fails the test.
                Assert.NotNull(ServiceToolEx.StartService(name));
                // mono-service reports running before OnStart has opened the host, so the client retries as the monitor does.
                for (var sw = Stopwatch.StartNew(); ; Thread.Sleep(100))
                    try { new AgentHostClient().TestAlive(); break; }
                    catch (Exception) when (sw.ElapsedMilliseconds < 10000) { }
            }
            finally
            {
                // Stop and uninstall run even when the start checks failed, so the test service is
                // not left installed.
                Assert.True(ServiceToolEx.StopService(name));
                Assert.True(ServiceToolEx.UninstallService(name));
            }
            // After removal the service is gone and nothing answers the client, so TestAlive
            // throws.
            Assert.False(ServiceToolEx.IsServiceExist(name));
            Assert.ThrowsAny<Exception>(() => new AgentHostClient().TestAlive());
        }

        // The first run writes its .config and restarts itself with the arguments it was given, spaces included.
        [Fact]
        public void FirstRunRestartsWithItsArguments()
        {
            // The copy gets no .config, so the program starts as it does on a first run.
            var folder = Directory.CreateDirectory(Path.Combine(_temp, "first")).FullName;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (!file.EndsWith(".config")) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            var exe = Path.Combine(folder, "CityInterfaceAgent.exe");
            // A sleep 60 process gives the restarted program something to end. The whole "/kill
            // <id>" is passed as one quoted argument.
            using (var victim = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
            using (var first = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"/kill {victim.Id}\"") { UseShellExecute = false }))
            {
                // The first process must exit within 20 s and leave its generated config beside
                // the exe.
                Assert.True(first.WaitForExit(20000));
                Assert.True(File.Exists(exe + ".config"));
                // The restarted process gets "/kill <id>" as one argument and ends the victim.
                bool killed = victim.WaitForExit(20000);
                // A victim still alive after 20 s is killed before the assertion fails, so no
                // sleep process outlives the test.
                if (!killed) victim.Kill();
                Assert.True(killed);
            }
        }

        /// <summary>
        /// Lets PostTrace be tested without WCF. State is settable so a subscriber can look closed,
        /// Throws makes OnTrace fail with a CommunicationException, and Traces counts delivered
        /// items. The remaining ICommunicationObject members do nothing.
        /// </summary>
        class FakeCallback : IWatcherCallback, ICommunicationObject
        {
            public CommunicationState State { get; set; } = CommunicationState.Opened;
            public bool Throws;
            public int Traces;
            public void OnTestAlive() { }
            public void OnTrace(TraceItem item) { if (Throws) throw new CommunicationException(); Traces++; }
            public void OnStop() { }
#pragma warning disable 67
            /// <summary>
            /// The events exist only to satisfy ICommunicationObject and are never raised, so the
            /// unused-event warning is turned off around them.
            /// </summary>
            public event EventHandler Closed, Closing, Faulted, Opened, Opening;
#pragma warning restore 67
            public void Abort() { }
            public void Close() { }
            public void Close(TimeSpan timeout) { }
            public IAsyncResult BeginClose(AsyncCallback callback, object state) => null;
            public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state) => null;
            public void EndClose(IAsyncResult result) { }
            public void Open() { }
            public void Open(TimeSpan timeout) { }
            public IAsyncResult BeginOpen(AsyncCallback callback, object state) => null;
            public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => null;
            public void EndOpen(IAsyncResult result) { }
        }

        [Fact]
        public void AgentHostErrorPaths()
        {
            var host = new AgentHost();
            var source = Path.Combine(_temp, "a.doc");
            var preview = Path.Combine(_temp, "a.html");

            // A missing source file, and a conversion that does not finish in time.
            Assert.Contains("原始文件不存在", Assert.Throws<Exception>(() => host.GetPreview(source, preview, 1000)).Message);
            File.WriteAllText(source, "x");
            // With the source present but no preview file, a timeout of 0 fails at once with the
            // wait-timeout message.
            Assert.Contains("等待超时", Assert.Throws<Exception>(() => host.GetPreview(source, preview, 0)).Message);
            // A preview newer than its source is returned at once.
            File.WriteAllText(preview, "x");
            // Both files were just written, so the source is moved a minute back to make the
            // preview strictly newer. GetPreview then returns the preview path even with timeout
            // 0.
            File.SetLastWriteTime(source, DateTime.Now.AddMinutes(-1));
            Assert.Equal(preview, host.GetPreview(source, preview, 0));

            // PostTrace drops subscribers whose channel throws or is no longer open and keeps the
            // others.
            var good = new FakeCallback();
            var throwing = new FakeCallback { Throws = true };
            var closed = new FakeCallback { State = CommunicationState.Closed };
            // _subscribers is static and keyed by process id. Negative ids cannot clash with real
            // processes, and the finally removes the one entry PostTrace should keep.
            AgentHost._subscribers[-2] = new SubscribeContext { ProcessID = -2, Callback = good };
            AgentHost._subscribers[-3] = new SubscribeContext { ProcessID = -3, Callback = throwing };
            AgentHost._subscribers[-4] = new SubscribeContext { ProcessID = -4, Callback = closed };
            try
            {
                // Delivery is checked right after the call, so PostTrace is expected to reach each
                // subscriber before it returns.
                AgentHost.PostTrace(new TraceItem { Message = "x" });
                Assert.Equal(1, good.Traces);
                Assert.True(AgentHost._subscribers.ContainsKey(-2));
                Assert.False(AgentHost._subscribers.ContainsKey(-3));
                Assert.False(AgentHost._subscribers.ContainsKey(-4));
            }
            finally
            {
                SubscribeContext removed;
                AgentHost._subscribers.TryRemove(-2, out removed);
            }
        }
    }
}
