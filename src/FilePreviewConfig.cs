/*
 * Keeps the file preview settings as values under one HKEY_LOCAL_MACHINE key, which is opened for
 * writing (and created if absent) on every read or write and closed right after. The boolean flags
 * fall back to fixed defaults when unset. GetValue and SetValue give string access to any other
 * named value; the image compression dialog uses them. The included and excluded folder lists each
 * live in a subkey as a Count value plus values named 0, 1, 2 and so on, and IsFolderExcluded
 * matches a path against the excluded list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace TaldaLor.CityInterfaceAgent
{
    //文件预览配置
    public static class FilePreviewConfig
    {
        /// <summary>
        /// The path is relative to HKEY_LOCAL_MACHINE, where writing normally needs administrative
        /// rights.
        /// </summary>
        public static readonly string RootKey = @"Software\RalteTec\FrameWork70\CityInterfaceAgent\FilePreview";

        /// <summary>
        /// Opens with write access even for reads and creates the key on first use, so the caller
        /// gets a usable key. Each caller disposes the returned key.
        /// </summary>
        static RegistryKey GetRootKey()
        {
            var key = Registry.LocalMachine.OpenSubKey(RootKey, true);
            if (key == null) key = Registry.LocalMachine.CreateSubKey(RootKey);
            return key;
        }

        public static bool EnableWatcher
        {
            get
            {
                using (var key = GetRootKey())
                {
                    // Defaults to true when the value is missing. SetValue stores a bool as its
                    // string form, such as "True", which Convert.ToBoolean reads back.
                    return Convert.ToBoolean(key.GetValue("EnableWatcher", true));
                }
            }
            set
            {
                using (var key = GetRootKey())
                {
                    key.SetValue("EnableWatcher", value);
                }
            }
        }

        public static bool EnablePreconversion
        {
            get
            {
                using (var key = GetRootKey())
                {
                    // Off by default, unlike EnableWatcher and EnableMicroService.
                    return Convert.ToBoolean(key.GetValue("EnablePreconversion", false));
                }
            }
            set
            {
                using (var key = GetRootKey())
                {
                    key.SetValue("EnablePreconversion", value);
                }
            }
        }

        public static bool EnableImageCompress
        {
            get
            {
                using (var key = GetRootKey())
                {
                    return Convert.ToBoolean(key.GetValue("EnableImageCompress", false));
                }
            }
            set
            {
                using (var key = GetRootKey())
                {
                    key.SetValue("EnableImageCompress", value);
                }
            }
        }

        public static bool EnableMicroService
        {
            get
            {
                using (var key = GetRootKey())
                {
                    return Convert.ToBoolean(key.GetValue("EnableMicroService", true));
                }
            }
            set
            {
                using (var key = GetRootKey())
                {
                    key.SetValue("EnableMicroService", value);
                }
            }
        }
        public static string GetValue(string key)
        {
            using (var rootkey = GetRootKey())
            {
                // A missing value comes back as an empty string; the compression dialog treats
                // that as "not configured".
                return Convert.ToString(rootkey.GetValue(key, ""));
            }
        }

        public static void SetValue(string key, string val)
        {
            using (var rootkey = GetRootKey())
            {
                rootkey.SetValue(key, val);
            }
        }

        /// <summary>
        /// For example, Count=3 with "0"="C:\a", "1"="" and "2"="D:\b" yields two folders. Blank or
        /// missing entries are skipped, entries at index Count or above are ignored, and a missing
        /// subkey yields an empty array.
        /// </summary>
        public static string[] IncludeFolders
        {
            get
            {
                using (var root = GetRootKey())
                using (var key = root.OpenSubKey("IncludeFolders", true))
                {
                    if (key == null) return new string[] { };
                    var list = new List<string>();
                    var count = Convert.ToInt32(key.GetValue("Count", 0));
                    for (int i = 0; i < count; i++)
                    {
                        var p = Convert.ToString(key.GetValue("" + i, ""));
                        if (string.IsNullOrWhiteSpace(p)) continue;
                        list.Add(p);
                    }
                    return list.ToArray();
                }
            }
            set
            {
                using (var root = GetRootKey())
                {
                    // The old subkey is deleted first so entries from a longer earlier list do not
                    // remain. The false argument makes a missing subkey not an error, and setting
                    // null leaves the list cleared.
                    root.DeleteSubKeyTree("IncludeFolders", false);
                    if (value == null) return;
                    using (var key = root.CreateSubKey("IncludeFolders"))
                    {
                        // Count is stored as an integer value. Blank strings are written here but
                        // skipped when the list is read.
                        key.SetValue("Count", value.Length);
                        for (int i = 0; i < value.Length; i++)
                        {
                            key.SetValue("" + i, value[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same Count and index layout as IncludeFolders, under its own subkey.
        /// </summary>
        public static string[] ExcludeFolders
        {
            get
            {
                using (var root = GetRootKey())
                using (var key = root.OpenSubKey("ExcludeFolders", true))
                {
                    if (key == null) return new string[] { };
                    var list = new List<string>();
                    var count = Convert.ToInt32(key.GetValue("Count", 0));
                    for (int i = 0; i < count; i++)
                    {
                        var p = Convert.ToString(key.GetValue("" + i, ""));
                        if (string.IsNullOrWhiteSpace(p)) continue;
                        list.Add(p);
                    }
                    return list.ToArray();
                }
            }
            set
            {
                using (var root = GetRootKey())
                {
                    root.DeleteSubKeyTree("ExcludeFolders", false);
                    if (value == null) return;
                    using (var key = root.CreateSubKey("ExcludeFolders"))
                    {
                        key.SetValue("Count", value.Length);
                        for (int i = 0; i < value.Length; i++)
                        {
                            key.SetValue("" + i, value[i]);
                        }
                    }
                }
            }
        }

        public static bool IsFolderExcluded(string path)
        {
            // Compares whole paths exactly, ignoring case. A subfolder of an excluded folder, or
            // the same folder with a trailing separator, does not match. The registry is read on
            // every call.
            return ExcludeFolders.Any(s => string.Compare(s, path, true) == 0);
        }
    }
}
