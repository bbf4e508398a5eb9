/*
 * Builds a temporary IIS configuration file and points IIS_APPLICATIONHOST_CONFIG at it. It then
 * checks which sites Utilties.EnumSiteInfo reports and the request URLs that
 * TimerRequestInfo.GetRequestUrl builds from them. The fixture reads the variable's previous value
 * when it is constructed. Dispose puts that value back and deletes the temporary folder with
 * everything in it.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests;

public class EnumSiteInfoTests : IDisposable
{
    const string Variable = "IIS_APPLICATIONHOST_CONFIG";
    /// <summary>
    /// The folder is unique to each test instance, so parallel runs never share it. It is not
    /// created here: it first exists when the test creates subfolders under it, since
    /// CreateDirectory also creates missing parents.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "cia-iis-" + Guid.NewGuid().ToString("N"));
    readonly string _old = Environment.GetEnvironmentVariable(Variable);

    public void Dispose()
    {
        Environment.SetEnvironmentVariable(Variable, _old);
        Directory.Delete(_dir, true);
    }

    /// <summary>
    /// binding is "protocol bindingInformation" split at the space, so "http *:80:" gives protocol
    /// http and bindingInformation *:80:. state is a raw attribute fragment, empty when the site
    /// has none.
    /// </summary>
    static string Site(int id, string name, string state, string binding, string apps) =>
        $"<site name=\"{name}\" id=\"{id}\"{state}>{apps}<bindings><binding protocol=\"{binding.Split(' ')[0]}\" bindingInformation=\"{binding.Split(' ')[1]}\" /></bindings></site>";

    /// <summary>
    /// Each dir is "virtualPath=physicalPath" split at '='. The physical paths are relative: the
    /// expected results below show them resolved against the configuration file's folder.
    /// </summary>
    static string App(string path, params string[] dirs) =>
        $"<application path=\"{path}\">" + string.Concat(dirs.Select(d => $"<virtualDirectory path=\"{d.Split('=')[0]}\" physicalPath=\"{d.Split('=')[1]}\" />")) + "</application>";

    [Fact]
    public void ListsSitesWithCityInterfaceBin()
    {
        foreach (var d in new[] { "a/CityInterface/bin", "b/app/CityInterface/bin", "c/CityInterface/bin", "c/nobin/CityInterface" })
            Directory.CreateDirectory(Path.Combine(_dir, d));
        File.WriteAllText(Path.Combine(_dir, "applicationHost.config"), "<configuration><system.applicationHost><sites>"
            + Site(1, "Alpha", "", "http *:80:", App("/", "/=a"))
            // Beta: CityInterface with bin only in /app; Gamma: https, /nobin lacks bin; Copy: the folder of Alpha again.
            + Site(2, "Beta", " state=\"4\"", "http *:8080:www.beta.test", App("/", "/=b") + App("/app", "/=b/app", "/CityInterface=b/app/CityInterface"))
            + Site(3, "Gamma", "", "https *:443:", App("/", "/=c") + App("/nobin", "/=c/nobin", "/CityInterface=c/nobin/CityInterface"))
            + Site(4, "Copy", "", "http *:81:", App("/", "/=a"))
            + "</sites></system.applicationHost></configuration>");
        Environment.SetEnvironmentVariable(Variable, Path.Combine(_dir, "applicationHost.config"));

        var sites = Utilties.EnumSiteInfo();

        // Copy is missing because it shares Alpha's folder. Beta appears as Beta/app with virtual
        // path app because only /app has CityInterface/bin. Gamma's /nobin is skipped. Https comes
        // from the https protocol. State is 2 without the attribute and passes 4 through. Bindings
        // shows the host name when one is set, otherwise the ":port:" part.
        Assert.Equal(new[]
        {
            "1|Alpha|:80:|False|2||/a",
            "2|Beta/app|www.beta.test|False|4|app|/b/app",
            "3|Gamma|:443:|True|2||/c",
        }, sites.Select(s => string.Join("|", s.ID, s.Name, s.Bindings, s.Https, s.State, s.VirtualPath, s.PhysicalPath.Substring(_dir.Length))));
        // A binding without a host name becomes localhost with its port. Beta's host name is used
        // without its 8080 port, and the virtual path goes between the host and Url.
        Assert.Equal(new[] { "http://localhost:80/api/x", "http://www.beta.test/app/api/x", "https://localhost:443/api/x" },
            sites.Select(s => new TimerRequestInfo { SiteInfo = s, Url = "api/x" }.GetRequestUrl()));
    }
}
