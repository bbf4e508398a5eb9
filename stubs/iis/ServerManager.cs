// Stand-in for IIS's Microsoft.Web.Administration: the members the microservice window and MyUtil.RebindIIS
// call (ServerManager, Sites, Site.Name/Applications/Bindings, Application.Path, Binding.BindingInformation,
// CommitChanges), over the same applicationHost.config as the IIS:// stand-in (see IisConfig).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IisStandIn;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        private readonly XDocument _doc = IisConfig.Load();

        public SiteCollection Sites => new SiteCollection(IisConfig.Sites(_doc).Elements("site").Select(s => new Site(s)).ToList());

        /// <summary>
        /// Writes the changed configuration back to the file it was read from.
        /// </summary>
        public void CommitChanges()
        {
            _doc.Save(IisConfig.ConfigPath);
        }

        public void Dispose()
        {
        }
    }

    public class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> _sites;

        internal SiteCollection(List<Site> sites)
        {
            _sites = sites;
        }

        public Site this[string name] => _sites.FirstOrDefault(s => s.Name == name);

        public IEnumerator<Site> GetEnumerator() => _sites.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Site
    {
        private readonly XElement _site;

        internal Site(XElement site)
        {
            _site = site;
        }

        public string Name => (string)_site.Attribute("name");

        public IEnumerable<Application> Applications => _site.Elements("application").Select(a => new Application(a)).ToList();

        public IList<Binding> Bindings => (_site.Element("bindings")?.Elements("binding") ?? Enumerable.Empty<XElement>()).Select(b => new Binding(b)).ToList();
    }

    public class Application
    {
        private readonly XElement _application;

        internal Application(XElement application)
        {
            _application = application;
        }

        public string Path => (string)_application.Attribute("path");
    }

    public class Binding
    {
        private readonly XElement _binding;

        internal Binding(XElement binding)
        {
            _binding = binding;
        }

        /// <summary>
        /// "ip:port:host", e.g. "*:8081:".
        /// </summary>
        public string BindingInformation
        {
            get { return (string)_binding.Attribute("bindingInformation"); }
            set { _binding.SetAttributeValue("bindingInformation", value); }
        }
    }
}
