/*
 * Adapts AgentService to the Windows service lifecycle by forwarding the start arguments and the
 * stop request.
 */
using System.ServiceProcess;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class WindowsService : ServiceBase
    {
        public WindowsService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            AgentService.Start(args);
        }

        protected override void OnStop()
        {
            AgentService.Stop();
        }
    }
}
