// Stand-in for IIS's ADSI provider: the System.DirectoryServices members Utilties.EnumSiteInfo calls on
// "IIS://localhost/w3svc" paths, answered from applicationHost.config (see IisConfig).
// IIS://localhost/w3svc has the sites (IIsWebServer, named by id); a site's ROOT and each application
// or virtual directory below it are IIsWebVirtualDir entries with their physical Path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IisStandIn;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        private const string Root = "IIS://localhost/w3svc";
        private readonly XElement _site;
        private readonly string _virtualPath;

        public DirectoryEntry(string path)
        {
            Path = path;
            var rest = path.Substring(path.IndexOf("/w3svc", StringComparison.OrdinalIgnoreCase) + 6).Trim('/');
            var parts = rest.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Properties = new PropertyCollection();
            if (parts.Length == 0)
            {
                SchemaClassName = "IIsWebService";
                Name = "w3svc";
                return;
            }
            _site = IisConfig.Sites(IisConfig.Load()).Elements("site").FirstOrDefault(s => (string)s.Attribute("id") == parts[0]);
            if (_site == null) throw new ArgumentException("No such IIS path: " + path);
            Name = parts[parts.Length - 1];
            if (parts.Length == 1)
            {
                SchemaClassName = "IIsWebServer";
                Properties["ServerComment"].Value = (string)_site.Attribute("name");
                Properties["ServerState"].Value = (int?)_site.Attribute("state") ?? 2;
                var bindings = _site.Element("bindings")?.Elements("binding") ?? Enumerable.Empty<XElement>();
                var http = bindings.Where(b => (string)b.Attribute("protocol") == "http").Select(Binding).ToArray();
                var https = bindings.Where(b => (string)b.Attribute("protocol") == "https").Select(Binding).ToArray();
                if (http.Length > 0) Properties["ServerBindings"].Value = http;
                if (https.Length > 0) Properties["SecureBindings"].Value = https;
                return;
            }
            if (!parts[1].Equals("ROOT", StringComparison.OrdinalIgnoreCase) || VirtualDirectory("/" + string.Join("/", parts.Skip(2))) == null)
                throw new ArgumentException("No such IIS path: " + path);
            _virtualPath = "/" + string.Join("/", parts.Skip(2));
            SchemaClassName = "IIsWebVirtualDir";
            Properties["Path"].Value = IisConfig.PhysicalPath(VirtualDirectory(_virtualPath));
        }

        public string Path { get; }
        public string Name { get; }
        public string SchemaClassName { get; }
        public PropertyCollection Properties { get; }

        public IEnumerable<DirectoryEntry> Children
        {
            get
            {
                if (_site == null)
                    return IisConfig.Sites(IisConfig.Load()).Elements("site").Select(s => new DirectoryEntry(Root + "/" + (string)s.Attribute("id"))).ToList();
                if (_virtualPath == null)
                    return new List<DirectoryEntry> { new DirectoryEntry(Path + "/ROOT") };
                var prefix = _virtualPath.TrimEnd('/') + "/";
                return VirtualPaths().Where(p => p.StartsWith(prefix) && p.Length > prefix.Length && p.IndexOf('/', prefix.Length) < 0)
                    .Select(p => new DirectoryEntry(Path + "/" + p.Substring(prefix.Length))).ToList();
            }
        }

        /// <summary>
        /// IIS 7 "*:80:host" reads as the metabase's ":80:host".
        /// </summary>
        private static string Binding(XElement binding)
        {
            var info = (string)binding.Attribute("bindingInformation") ?? "";
            return info.StartsWith("*") ? info.Substring(1) : info;
        }

        /// <summary>
        /// The full virtual paths of the site's applications and virtual directories.
        /// </summary>
        private IEnumerable<string> VirtualPaths()
        {
            return _site.Elements("application").SelectMany(a => a.Elements("virtualDirectory")
                .Select(v => (((string)a.Attribute("path")).TrimEnd('/') + (string)v.Attribute("path")).TrimEnd('/'))).Distinct();
        }

        private XElement VirtualDirectory(string virtualPath)
        {
            virtualPath = virtualPath.TrimEnd('/');
            return _site.Elements("application").SelectMany(a => a.Elements("virtualDirectory")
                .Where(v => (((string)a.Attribute("path")).TrimEnd('/') + (string)v.Attribute("path")).TrimEnd('/') == virtualPath)).FirstOrDefault();
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    public class PropertyCollection
    {
        private readonly Dictionary<string, PropertyValueCollection> _values = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                PropertyValueCollection value;
                if (!_values.TryGetValue(propertyName, out value))
                    _values[propertyName] = value = new PropertyValueCollection();
                return value;
            }
        }
    }

    public class PropertyValueCollection
    {
        public object Value { get; set; }
    }
}
