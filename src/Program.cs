/*
 * Serves as the single entry point for the monitor window, the Windows service and the
 * service-control commands. With no switches, it opens the monitor when interactive and otherwise
 * runs as a service, and under mono-service it always runs as a service. Each argument beginning
 * with / or - is then handled in order: install or start, uninstall or stop, restart, console,
 * immediately, and kill followed by a process id. FormWatcher launches this same executable with
 * /stop and /restart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ServiceProcess;

namespace TaldaLor.CityInterfaceAgent
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            if (SupportDotNet20.NeedRestartForSupportDotNet20()) return;

            string[] args = Environment.GetCommandLineArgs();
            // Under Mono UserInteractive is always false, and mono-service passes its own path first.
            bool monoService = args[0].EndsWith("mono-service.exe", StringComparison.OrdinalIgnoreCase);
            // && binds tighter than ||: the run is interactive when UserInteractive is true, or
            // when the Mono runtime is loaded and the host is not mono-service.
            bool interactive = Environment.UserInteractive || Type.GetType("Mono.Runtime") != null && !monoService;
            // args[0] is the program path, so a length below 2 means no switches were given.
            if (args.Length < 2 || monoService)
            {
                if (interactive)
                {
                    RunMonitor(false);
                }
                else
                {
                    RunService();
                }
                return;
            }


            foreach (var arg in args)
            {
                if (arg.StartsWith("/") || arg.StartsWith("-"))
                {
                    // Only one leading character is removed, so "--stop" becomes "-stop" and
                    // matches no command.
                    var command = arg.Remove(0, 1);
                    // The third argument true makes each comparison case-insensitive.
                    if (string.Compare("install", command, true) == 0 || string.Compare("i", command, true) == 0
                        || string.Compare("start", command, true) == 0)
                    {
                        Start();
                    }
                    else if (string.Compare("uninstall", command, true) == 0 || string.Compare("u", command, true) == 0
                             || string.Compare("stop", command, true) == 0)
                    {
                        Stop();
                    }
                    else if (string.Compare("restart", command, true) == 0 || string.Compare("r", command, true) == 0
                             || string.Compare("rs", command, true) == 0)
                    {
                        Restart();
                    }
                    else if (string.Compare("console", command, true) == 0 || string.Compare("c", command, true) == 0)
                    {
                        // The console and immediately commands are ignored when not interactive.
                        if (interactive)
                            RunConsole();
                    }
                    else if (string.Compare("immediately", command, true) == 0)
                    {
                        if (interactive)
                            RunMonitor(true);
                    }
                    else if (command.StartsWith("kill", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            // For example, "/kill1234" gives "kill1234", and Substring(4) yields
                            // "1234". A non-numeric id or a missing process throws and is ignored.
                            Process.GetProcessById(Convert.ToInt32(command.Substring(4))).Kill();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An existing service is stopped and uninstalled first, then installed again with this
        /// assembly's current location and started.
        /// </summary>
        public static void Start()
        {
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
            {
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
                ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
            }

            ServiceToolEx.InstallService(System.Reflection.Assembly.GetExecutingAssembly().Location,
                Properties.Resources.ServiceName,
                Properties.Resources.ServiceDisplayName,
                Properties.Resources.ServiceDepend,
                Properties.Resources.ServiceDescription);
            ServiceToolEx.StartService(Properties.Resources.ServiceName);
        }

        /// <summary>
        /// Does nothing when the service is not registered.
        /// </summary>
        public static void Stop()
        {
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
            {
                ServiceToolEx.StopService(Properties.Resources.ServiceName);
                ServiceToolEx.UninstallService(Properties.Resources.ServiceName);
            }
        }

        /// <summary>
        /// Unlike Start, this method keeps an existing registration and installs only when none
        /// exists before starting.
        /// </summary>
        public static void Restart()
        {
            if (ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                ServiceToolEx.StopService(Properties.Resources.ServiceName);

            if (!ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                ServiceToolEx.InstallService(System.Reflection.Assembly.GetExecutingAssembly().Location,
                    Properties.Resources.ServiceName,
                    Properties.Resources.ServiceDisplayName,
                    Properties.Resources.ServiceDepend,
                    Properties.Resources.ServiceDescription);


            ServiceToolEx.StartService(Properties.Resources.ServiceName);
        }

        public static void RunMonitor(bool startImmediately)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the message loop on the STA main thread until the form closes.
            Application.Run(new FormWatcher(startImmediately));
        }

        public static void RunService()
        {
            var services = new ServiceBase[] { new WindowsService() };
            // Hands control to the service control manager and blocks until the service ends.
            ServiceBase.Run(services);
        }

        public static void RunConsole()
        {
            ConsoleService.Run();
        }
    }
}
