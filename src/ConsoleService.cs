/*
 * Runs the agent in a console until Enter or Ctrl+C is pressed, then stops it. Both triggers set
 * one ManualResetEvent that the main thread waits on. The Ctrl+C handler sets e.Cancel so the
 * process is not killed before AgentService.Stop runs. The reader thread is a background thread so
 * that a pending ReadLine does not keep the process alive.
 */
using System;
using System.Threading;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 在控制台中运行服务，跟踪消息输出到控制台，按 Enter 或 Ctrl+C 停止。
    /// </summary>
    public static class ConsoleService
    {
        public static void Run()
        {
            var stop = new ManualResetEvent(false);
            ConsoleCancelEventHandler cancel = (s, e) => { e.Cancel = true; stop.Set(); };
            Console.CancelKeyPress += cancel;

            TraceManager.ConsoleLevelFlag = TraceType.Verbose;
            AgentService.Start(Environment.GetCommandLineArgs());
            TraceManager.Info("服务已在控制台中运行，按 Enter 键停止", "系统");

            var reader = new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true };
            reader.Start();
            stop.WaitOne();

            AgentService.Stop();
            Console.CancelKeyPress -= cancel;
        }
    }
}
