// Stand-in for IIS: reads and writes the sites of a file in the shape of IIS's applicationHost.config.
// Its path is the IIS_APPLICATIONHOST_CONFIG environment variable, else applicationHost.config beside
// this assembly. A relative physicalPath is taken from that file's folder; a site's state (2 started,
// 4 stopped) is the site element's "state" attribute, 2 when absent.
using System;
using System.IO;
using System.Xml.Linq;

namespace IisStandIn
{
    public static class IisConfig
    {
        public static string ConfigPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
                if (!string.IsNullOrEmpty(path)) return path;
                return Path.Combine(Path.GetDirectoryName(typeof(IisConfig).Assembly.Location), "applicationHost.config");
            }
        }

        public static XDocument Load()
        {
            return XDocument.Load(ConfigPath);
        }

        public static XElement Sites(XDocument doc)
        {
            return doc.Root.Element("system.applicationHost").Element("sites");
        }

        public static string PhysicalPath(XElement virtualDirectory)
        {
            var path = Environment.ExpandEnvironmentVariables((string)virtualDirectory.Attribute("physicalPath") ?? "");
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ConfigPath)), path);
        }
    }
}
