using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace TaldaLor.CityInterfaceAgent
{
    internal class SupportDotNet20
    {
        /// <summary>
        /// With an existing config, returns false and changes nothing. Otherwise writes the config,
        /// starts a second process with the same arguments, and returns true.
        /// </summary>
        public static bool NeedRestartForSupportDotNet20()
        {
            //目前程序 runtime 设置为CLR v4.0，它并不支持 V2.0 应用程序(程序集)的绑定
            var process = Process.GetCurrentProcess();
            var configPath = System.Reflection.Assembly.GetExecutingAssembly().Location + ".config";

            if (File.Exists(configPath))
                return false;

            //写入额外的设置来支持 .NET 2.0
            using (var stream = new FileStream(configPath, FileMode.Create, FileAccess.Write))
            {
                stream.Write(Properties.Resources.SupportDotNet20, 0, Properties.Resources.SupportDotNet20.Length);
            }

            var args = Environment.GetCommandLineArgs();
            // Each argument is quoted, with the backslashes before a quote or the end doubled, so it
            // arrives as it was given.
            var quoted = args.Skip(1).Select(a => "\"" + Regex.Replace(Regex.Replace(a, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"");
            Process.Start(args[0], String.Join(" ", quoted));//重启自身并附加命令行参数
            return true;
        }
    }
}
