/*
 * Drives MicroServiceForm against a controller process started with python3 on a random free port.
 * IIS_APPLICATIONHOST_CONFIG points at a temporary copy of the repository's
 * applicationHost.config. The constructor waits for MyUtil.IsMSAgentRun, then starts a UI timer
 * that answers every open message box. Dispose pumps pending messages, ends the process, restores
 * the variable and deletes the copy. Field and Call reach private controls and handlers by
 * reflection. WaitFor pumps the message loop until a condition holds or 10 seconds pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MyFaultServices;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    /// <summary>
    /// The microservice window against the stand-in controller (stubs/microservice/msagent on a free port, seeded
    /// with its seed.json) and a temporary copy of the stand-in IIS configuration.
    /// </summary>
    public class MicroServiceTests : IDisposable
    {
        /// <summary>
        /// Five levels up from the test assembly's folder is the repository root, where the stubs
        /// folder lives.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(MicroServiceTests).Assembly.CodeBase).LocalPath), "../../../../.."));
        readonly string dir = Path.Combine(Path.GetTempPath(), "ms-test-" + Guid.NewGuid().ToString("N"));
        readonly string oldConfig = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
        readonly Process agent;
        readonly string host;
        readonly Timer answerer = new Timer { Interval = 50 };

        public MicroServiceTests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(Root, "stubs/iis/applicationHost.config"), Path.Combine(dir, "applicationHost.config"));
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(dir, "applicationHost.config"));
            var port = FreePort();
            host = "http://localhost:" + port;
            agent = Process.Start(new ProcessStartInfo("python3", $"\"{Root}/stubs/microservice/msagent\" {port}") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // MyUtil.MSAgentHost is static, so this points the rest of the code at this test's
            // controller.
            MyUtil.MSAgentHost = host;
            // This waits up to 100 times 50 ms for the controller and does not fail if it never
            // answers.
            for (int i = 0; i < 100 && !MyUtil.IsMSAgentRun; i++) System.Threading.Thread.Sleep(50);
            // Every message box (confirmation, controller's answer) is answered OK.
            answerer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    box.DialogResult = DialogResult.OK;
            };
            answerer.Start();
        }

        public void Dispose()
        {
            // Answers still on their way reach the UI thread, so no refresh task is left waiting on a closed window.
            for (int i = 0; i < 50; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            answerer.Dispose();
            // The process is killed only while it is still running, and WaitForExit lets it end
            // before the folder is deleted.
            if (!agent.HasExited) agent.Kill();
            agent.WaitForExit();
            Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", oldConfig);
            Directory.Delete(dir, true);
        }

        static int FreePort()
        {
            var random = new Random();
            while (true)
            {
                // Random.Next excludes its upper bound, so candidates run from 30000 to 39999. A
                // port counts as free when a loopback listener can start on it.
                var port = random.Next(30000, 40000);
                try
                {
                    var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
                    listener.Start();
                    listener.Stop();
                    return port;
                }
                catch (System.Net.Sockets.SocketException) { }
            }
        }

        /// <summary>
        /// Both helpers look only at non-public instance members of the object's runtime type.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        static void WaitFor(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            // DoEvents lets the form's callbacks run on this thread while waiting.
            while (!done() && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(done());
        }

        /// <summary>
        /// Gives the first row whose text equals name, or null when there is none.
        /// </summary>
        static ListViewItem Row(ListView list, string name) => list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == name);

        [Fact]
        public void WindowLoadsSitesAndServicesAndStartsAService()
        {
            using (var form = new MicroServiceForm(host))
            {
                form.Show();
                var tree = Field<TreeView>(form, "treeViewSites");
                var list = Field<ListView>(form, "listViewPlan");
                WaitFor(() => list.Items.Count > 0);
                // Sites show their gateway port in brackets. Gateways, services and IIS
                // applications each land in their own group.
                Assert.Equal(new[] { "Default Web Site[:8080]", "Shop[:9443]" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("gatewayGroup", Row(list, "gateway").Group.Name);
                Assert.Equal("serviceGroup", Row(list, "user-service").Group.Name);
                Assert.Equal("iisGroup", Row(list, "/").Group.Name);
                Assert.Equal("*:8081:", Row(list, "/").SubItems[1].Text);
                Assert.Equal("控制器运行中", Field<LinkLabel>(form, "linkAgentHost").Text);

                // Selecting the second site loads its services; pay-service starts out 已停止 and the
                // site's icon is warn.
                tree.SelectedNode = tree.Nodes[1];
                WaitFor(() => Row(list, "pay-service") != null);
                Assert.Equal("已停止", Row(list, "pay-service").SubItems[4].Text);
                Assert.Equal("warn", tree.Nodes[1].ImageKey);
                Row(list, "pay-service").Selected = true;
                // Start and then a refresh must bring pay-service to 运行中 within the WaitFor limit.
                Call(form, "menuStart_Click", null, EventArgs.Empty);
                Call(form, "iRefresh_Click", null, EventArgs.Empty);
                WaitFor(() => Row(list, "pay-service")?.SubItems[4].Text == "运行中");
            }
        }

        [Fact]
        public void DestroyGivesTheGatewayPortBackToTheIisSite()
        {
            using (var form = new MicroServiceForm(host))
            {
                form.Show();
                var tree = Field<TreeView>(form, "treeViewSites");
                WaitFor(() => tree.Nodes.Count == 2);
                // Destroying the site removes its node, and the IIS site's binding goes back to
                // port 8080 in the copied configuration.
                Call(form, "toolStripButtonDestroy_Click", null, EventArgs.Empty);
                WaitFor(() => tree.Nodes.Count == 1);
                Assert.Contains("bindingInformation=\"*:8080:\"", File.ReadAllText(Path.Combine(dir, "applicationHost.config")));
            }
        }

        // A refresh still waiting for its answer does not stop the next request.
        [Fact]
        public void SlowRefreshDoesNotStopTheNextRequest()
        {
            using (var server = new TimerRequestTests.Server())
            using (var form = new MicroServiceForm(server.Url("slow")))
            {
                form.Show();
                var tree = Field<TreeView>(form, "treeViewSites");
                tree.Nodes.Add("a").Tag = new SiteBean { name = "a" };
                tree.SelectedNode = tree.Nodes[0];
                // Selecting the node must send the serverStatus request for site a to the slow
                // path.
                WaitFor(() => server.Hits.Any(h => h.StartsWith("GET /slow/serverStatus?name=a ")));
            }
        }

        [Theory]
        [InlineData("normal", "运行中", "运行中")]
        [InlineData("error", "已停止", "已禁用")]
        [InlineData("warn", "运行中", "已停止")]
        public void SiteIconFollowsTheServiceStates(string key, params string[] states)
        {
            using (var form = new MicroServiceForm(host))
            {
                var tree = Field<TreeView>(form, "treeViewSites");
                // The site is not in the IIS configuration, so only the given services fill the
                // list.
                var site = new SiteBean { name = "NoSuchIisSite", gatewayPort = 1 };
                tree.SelectedNode = tree.Nodes.Add(site.name);
                tree.SelectedNode.Tag = site;
                var data = new ResultData<ServiceBean>();
                data.dataList.AddRange(states.Select((s, i) => new ServiceBean { name = "s" + i, port = i + 1, state = s }));
                // refreshSlaveControl is called directly with the site and the data, so no
                // controller request is involved.
                Call(form, "refreshSlaveControl", site, data);
                Assert.Equal(key, tree.SelectedNode.ImageKey);
                Assert.Equal(states.Length, Field<ListView>(form, "listViewPlan").Items.Count);
            }
        }
    }
}
