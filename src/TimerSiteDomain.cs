/*
 * Hosts one site's scheduled methods in a separate AppDomain rooted at the site's
 * CityInterface\bin folder. Initialize copies the running assembly into that folder so the new
 * domain can load TimerSiteRemote. It then creates the remote, lets it scan the folder's libraries
 * and deletes the copy. UpdateSiteInfo starts or stops the remote loop according to the site's
 * State, and Uninitialize unloads the domain. Methods, Start, Stop and UpdateSiteInfo need
 * Initialize to have run first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Policy;
using System.Security.Principal;

namespace TaldaLor.CityInterfaceAgent
{
    [Serializable]
    public class TimerSiteDomain : IDisposable
    {
        public readonly string CityInterfacePath;
        public readonly string CityInterfaceBinPath;

        public TimerSiteDomain(SiteInfo siteInfo)
        {
            _siteInfo = siteInfo;
            // Both paths come from the SiteInfo given here; later UpdateSiteInfo calls replace
            // _siteInfo but not these paths.
            CityInterfacePath = Path.Combine(this.SiteInfo.PhysicalPath, "CityInterface");
            CityInterfaceBinPath = Path.Combine(CityInterfacePath, "bin");
        }

        public SiteInfo SiteInfo { get { return _siteInfo; } }

        public TimerCallMethod[] Methods
        {
            get
            {
                if (_remote == null)
                    throw new System.InvalidOperationException("未初始化，请先调用 Initialize()");

                return _remote.Methods;
            }
        }

        public bool IsRunning
        {
            get
            {
                if (_remote == null) return false;
                return _remote.IsRuning;
            }
        }

        public bool IsStoped
        {
            get
            {
                // Reports false when there is no remote, so a loop that waits for all domains to
                // stop, as TimerInvokeMamanger.Stop does, counts such a domain as still running.
                if (_remote == null) return false;
                return _remote.IsStoped;
            }
        }

        public void Initialize()
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = CityInterfaceBinPath;
            // Shadow copying makes the domain load copies of the bin libraries, so the files on
            // disk are not locked while they are loaded.
            setup.ShadowCopyDirectories = CityInterfaceBinPath;
            setup.ShadowCopyFiles = "true";

            string currentAssembly = Assembly.GetExecutingAssembly().Location;
            string bizAssembly = Path.Combine(CityInterfaceBinPath, Path.GetFileName(currentAssembly));
            // The copy lets the new domain, whose ApplicationBase is the bin folder, resolve the
            // assembly that defines TimerSiteRemote; it overwrites any file of that name there.
            File.Copy(currentAssembly, bizAssembly, true);

            _siteDomain = AppDomain.CreateDomain(this.SiteInfo.Name, null, setup);
            // TimerSiteRemote is a MarshalByRefObject created inside the new domain, so it loads the
            // site's libraries there; this domain holds only a proxy to it.
            _remote = (TimerSiteRemote)_siteDomain.CreateInstanceAndUnwrap(typeof(TimerSiteRemote).Assembly.FullName, typeof(TimerSiteRemote).FullName);
            _remote.Initialize();

            // Deleting the copy is possible because shadow copying loaded a duplicate of it, and
            // it leaves the site's bin folder as it was.
            File.Delete(bizAssembly);

            _fileWatcher = new FileSystemWatcher(CityInterfaceBinPath, "*.dll");
            _fileWatcher.Created += OnFileChanged;
            _fileWatcher.Changed += OnFileChanged;
            _fileWatcher.Deleted += OnFileChanged;
            _fileWatcher.Renamed += OnFileRenamed;
        }

        public void Uninitialize()
        {
            // Unloading the domain ends the remote and everything loaded in it; the proxy in
            // _remote is then unusable, so it is cleared as well.
            if (_siteDomain != null)
                AppDomain.Unload(_siteDomain);
            if (_fileWatcher != null)
                _fileWatcher.Dispose();

            _siteDomain = null;
            _fileWatcher = null;
            _remote = null;
        }

        public void UpdateSiteInfo(SiteInfo siteInfo)
        {
            _siteInfo = siteInfo;

            // Only State 2 starts the loop; any other value stops a running loop, waiting up to 2
            // s.
            if (_siteInfo.State == 2)
            {
                if (!_remote.IsRuning)
                    _remote.Start();
            }
            else
            {
                if (_remote.IsRuning)
                    _remote.Stop(2000);
            }
        }

        public void Start()
        {
            _remote.Start();
        }

        public bool Stop(int millisecondsTimeout)
        {
            return _remote.Stop(millisecondsTimeout);
        }

        private SiteInfo _siteInfo;
        private AppDomain _siteDomain;
        private TimerSiteRemote _remote;
        private FileSystemWatcher _fileWatcher;

        private void OnFileRenamed(object sender, RenamedEventArgs e)
        {

        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {

        }

        public void Dispose()
        {
            Uninitialize();
        }
    }
}
