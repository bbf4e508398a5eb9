/*
 * Helpers for finding IIS sites that contain a CityInterface application, creating systemprofile
 * Desktop folders, finding a process by name and start time, and formatting byte counts.
 * EnumSiteInfo walks the IIS metabase through DirectoryServices and asks TravelWebVirtualDir for
 * each site's qualifying directories. Each directory becomes a SiteInfo carrying the site's
 * binding, its state and the relative virtual path. Only the 64-bit Desktop helper uses the Wow64
 * imports, to reach the real System32 folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Web;


namespace TaldaLor.CityInterfaceAgent
{
    public static class Utilties
    {
        private const long KB = 1024L;
        private const long MB = 1048576L;
        private const long GB = 1073741824L;
        private const long TB = 1099511627776L;

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// 枚举网站列表
        /// </summary>
        /// <returns></returns>
        public static SiteInfo[] EnumSiteInfo()
        {
            List<SiteInfo> list = new List<SiteInfo>();

            using (DirectoryEntry root = new DirectoryEntry("IIS://localhost/w3svc"))
            {
                foreach (DirectoryEntry site in root.Children)
                {
                    using (site)
                    {
                        // Only IIsWebServer children are treated as sites; every other child is
                        // skipped.
                        if (!site.SchemaClassName.Equals("IIsWebServer", StringComparison.OrdinalIgnoreCase))
                        {
                            site.Close();
                            continue;
                        }

                        using (DirectoryEntry siteRoot = new DirectoryEntry(site.Path + "/ROOT"))
                        {
                            foreach (WebVirtualDir wvd in TravelWebVirtualDir(siteRoot))
                            {
                                // Entries are de-duplicated by physical path, so the first site
                                // found for a folder wins.
                                if (list.Any(s => s.PhysicalPath == wvd.PhysicalPath))
                                {
                                    continue;
                                }

                                bool https = false;
                                // ServerBindings is preferred. Only when it is null is
                                // SecureBindings read, and then Https is set. Either value may be
                                // an array, in which case only its first binding is used.
                                dynamic bindings = site.Properties["ServerBindings"].Value;

                                if (bindings != null)
                                {
                                    if (bindings is Array)
                                        bindings = (bindings as Array).GetValue(0);
                                }
                                else
                                {
                                    bindings = site.Properties["SecureBindings"].Value;
                                    if (bindings != null)
                                        https = true;
                                    if (bindings is Array)
                                        bindings = (bindings as Array).GetValue(0);
                                }

                                string binding = Convert.ToString(bindings);
                                // A binding that does not end with a colon is cut to the text
                                // after its last colon, so :80:host becomes host, while :80: is
                                // kept whole.
                                if (!binding.EndsWith(":"))
                                    binding = binding.Substring(binding.LastIndexOf(':') + 1);

                                // ID comes from the site's metabase name, which must convert to an
                                // int or this throws.
                                SiteInfo info = new SiteInfo
                                {
                                    ID = Convert.ToInt32(site.Name),
                                    Name = Convert.ToString(site.Properties["ServerComment"].Value),
                                    Bindings = binding,
                                    Https = https,
                                    State = Convert.ToInt32(site.Properties["ServerState"].Value),
                                    VirtualPath = wvd.VirtualPath.Replace(siteRoot.Path, "").TrimStart('/'),
                                    PhysicalPath = wvd.PhysicalPath
                                };
                                // VirtualPath is the ADSI path with the site ROOT prefix and the
                                // leading slash removed. It is therefore empty for the root
                                // itself, and only nested directories add a /path suffix to the
                                // display name.
                                if (!string.IsNullOrWhiteSpace(info.VirtualPath))
                                    info.Name = info.Name + "/" + info.VirtualPath;

                                list.Add(info);
                            }
                        }

                        site.Close();
                    }
                }

                root.Close();
            }

            return list.ToArray();
        }

        public static SiteInfo[] EnumSiteInfoWithLocal()
        {
            List<SiteInfo> list = new List<SiteInfo>(EnumSiteInfo());
            list.Add(SiteInfo.LocalSite);
            return list.ToArray();
        }

        public static string GetPhysicalPath(DirectoryEntry rootEntry)
        {
            try
            {
                return Convert.ToString(rootEntry.Properties["Path"].Value);
            }
            catch 
            {
                return "";
            }
        }

        private class WebVirtualDir
        {
            public string VirtualPath;
            public string PhysicalPath;
        }

        /// <summary>
        /// Recurses through the web directories and virtual directories below rootEntry. A virtual
        /// directory named CityInterface is not descended into; instead it marks rootEntry as a
        /// candidate. Results from deeper levels come first, and rootEntry itself is added last if
        /// it qualifies.
        /// </summary>
        private static List<WebVirtualDir> TravelWebVirtualDir(DirectoryEntry rootEntry)
        {
            List<WebVirtualDir> list = new List<WebVirtualDir>();
            string physicalPath = null;
            foreach (DirectoryEntry de in rootEntry.Children)
            {
                using (de)
                {
                    if (de.SchemaClassName.Equals("IIsWebDirectory", StringComparison.OrdinalIgnoreCase))
                    {
                        list.AddRange(TravelWebVirtualDir(de));
                        de.Close();
                        continue;
                    }
                    if (de.SchemaClassName.Equals("IIsWebVirtualDir", StringComparison.OrdinalIgnoreCase))
                    {
                        // Every other virtual directory is searched in turn, because it may hold
                        // its own CityInterface child.
                        if (!de.Name.Equals("CityInterface", StringComparison.OrdinalIgnoreCase))
                        {
                            list.AddRange(TravelWebVirtualDir(de));
                            de.Close();
                            continue;
                        }
                        physicalPath = Convert.ToString(de.Properties["Path"].Value);
                    }

                    de.Close();
                }
            }

            WebVirtualDir item = new WebVirtualDir { VirtualPath = rootEntry.Path };
            // With a CityInterface child, rootEntry qualifies only if that folder has a bin
            // subfolder, and the recorded path is its parent; for example, D:\site\CityInterface
            // gives D:\site.
            if (!string.IsNullOrWhiteSpace(physicalPath))
            {
                if (!Directory.Exists(Path.Combine(physicalPath, "bin")))
                    return list;
                item.PhysicalPath = Path.GetDirectoryName(physicalPath);
            }
            else
            {
                // Without such a child, rootEntry qualifies only when its own physical path
                // contains CityInterface\bin.
                item.PhysicalPath = GetPhysicalPath(rootEntry);
                if (!Directory.Exists(Path.Combine(item.PhysicalPath, "CityInterface\\bin")))
                    return list;
            }
            list.Add(item);
            return list;
        }

        #region IIS 示例程序
        /// <summary>
        /// Any exception from the 64-bit variant, including its own collected message, hands over
        /// to the 32-bit variant, so callers only ever see what that one throws.
        /// </summary>
        public static void EnsureOfficeSystemProfileDesktop()
        {
            try
            {
                EnsureOfficeSystemProfileDesktopX64();
            }
            catch
            {
                EnsureOfficeSystemProfileDesktopX86();
            }
        }

        public static void EnsureOfficeSystemProfileDesktopX64()
        {
            IntPtr ptr = IntPtr.Zero;
            // Turning off WOW64 redirection lets a 32-bit process reach the real System32 folder
            // instead of SysWOW64. Redirection is restored below before any exception is thrown.
            Wow64DisableWow64FsRedirection(ref ptr);//去掉文件系统的重定向
            string error = "";

            if (Directory.Exists(@"C:\Windows\System32\config\systemprofile"))
            {
                try
                {
                    if (!Directory.Exists(@"C:\Windows\System32\config\systemprofile\Desktop"))
                        Directory.CreateDirectory(@"C:\Windows\System32\config\systemprofile\Desktop");
                }
                catch
                {
                    // Failures are collected rather than thrown at once, so both folders are
                    // attempted and the message lists each one that could not be created.
                    error += "请手动创建文件夹 C:\\Windows\\System32\\config\\systemprofile\\Desktop" + System.Environment.NewLine;
                }
            }

            if (Directory.Exists(@"C:\Windows\SysWOW64\config\systemprofile"))
            {
                try
                {
                    if (!Directory.Exists(@"C:\Windows\SysWOW64\config\systemprofile\Desktop"))
                        Directory.CreateDirectory(@"C:\Windows\SysWOW64\config\systemprofile\Desktop");
                }
                catch
                {
                    error += "请手动创建文件夹 C:\\Windows\\SysWOW64\\config\\systemprofile\\Desktop" + System.Environment.NewLine;
                }
            }

            Wow64RevertWow64FsRedirection(ptr);

            if (!string.IsNullOrWhiteSpace(error))
                throw new Exception(error);
        }

        public static void EnsureOfficeSystemProfileDesktopX86()
        {
            // Unlike the 64-bit variant, this checks only System32 and throws at the first
            // failure.
            if (Directory.Exists(@"C:\Windows\System32\config\systemprofile"))
            {
                try
                {
                    if (!Directory.Exists(@"C:\Windows\System32\config\systemprofile\Desktop"))
                        Directory.CreateDirectory(@"C:\Windows\System32\config\systemprofile\Desktop");
                }
                catch
                {
                    throw new Exception("请手动创建文件夹 C:\\Windows\\System32\\config\\systemprofile\\Desktop");
                }
            }
        }
        #endregion

        #region 进程监控示例
        public static Process FindProcess(string name, DateTime startTime, DateTime startedTime)
        {
            Process[] ps = Process.GetProcesses();
            foreach (Process p in ps)
            {
                try
                {
                    // Processes whose start time falls outside startTime to startedTime,
                    // inclusive, are skipped. Reading StartTime of a protected or exited process
                    // throws, and the catch skips that process.
                    if (p.StartTime < startTime || p.StartTime > startedTime)
                    {
                        continue;
                    }
                    if (p.ProcessName.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        // The first match in GetProcesses order is returned; null is returned when
                        // nothing matches.
                        return p;
                    }
                }
                catch { }
            }
            return null;
        }
        #endregion

        public static string FormatFileSize(long size)
        {
            // Examples: 512 gives 512 字节. 1536 gives 1 KB, because the KB branch uses integer
            // division. 1572864 gives 1.5 MB formatted with F, which usually shows two decimals.
            // Negative sizes take the first branch.
            if (size < KB)
                return string.Format("{0} 字节", size);
            else if (size < MB)
                return string.Format("{0} KB", size / KB);
            else if (size < GB)
                return string.Format("{0:F} MB", size / (double)MB);
            else if (size < TB)
                return string.Format("{0:F} GB", size / (double)GB);
            else
                return string.Format("{0:F} TB", size / (double)TB);
        }
    }
}
