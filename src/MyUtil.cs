/*
 * Shared helpers for the microservice controller: a settable address, a liveness probe on that
 * address, and a call that points an IIS site's binding back to a port.
 */
using Microsoft.Web.Administration;
using System;
using System.Net.Sockets;
using TaldaLor.CityInterfaceAgent;

namespace MyFaultServices
{
    public static class MyUtil
    {
        /// <summary>
        /// 微服务控制器的地址，微服务管理器打开时设为它所连的地址。
        /// </summary>
        public static string MSAgentHost = "http://localhost:10086";

        /// <summary>
        /// 控制器的端口能连上即认为控制器在运行。
        /// </summary>
        public static bool IsMSAgentRun
        {
            get
            {
                try
                {
                    var uri = new Uri(MSAgentHost);
                    using (var client = new TcpClient())
                    {
                        // Counts as running only if the connect finishes within one second and
                        // succeeds; a bad address or a refused connection throws and is reported
                        // as false.
                        return client.ConnectAsync(uri.Host, uri.Port).Wait(1000) && client.Connected;
                    }
                }
                catch (Exception ea)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 网关销毁后，把同名 IIS 站点的第一个绑定改回网关端口，如 "*:8081:" 改为 "*:8080:"。
        /// </summary>
        public static void RebindIIS(string siteName, int gatewayPort)
        {
            using (var serverManager = new ServerManager())
            {
                var site = serverManager.Sites[siteName];
                if (site == null || site.Bindings.Count == 0) return;
                var binding = site.Bindings[0];
                // Binding text has the form address:port:host, so the second part is the port;
                // CommitChanges saves the edit to the IIS configuration.
                var parts = binding.BindingInformation.Split(':');
                parts[1] = gatewayPort.ToString();
                binding.BindingInformation = string.Join(":", parts);
                serverManager.CommitChanges();
                TraceManager.Info($"IIS站点 {siteName} 已绑定回端口 {gatewayPort}", "微服务");
            }
        }
    }
}
