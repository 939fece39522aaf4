/*
 * Holds the browser, CPU and OS details that callers set and read back later; the CPU and OS
 * getters return empty strings until they are set.
 */
using System.Dynamic;
using Humanizer;
using PSC.Blazor.Components.BrowserDetect;

namespace Partage.Helpers;

public class BrowserDetectService
{
    private string osInfo { get; set; } = "";
    private string cpuInfo { get; set; } = "";
    private BrowserInfo? browserInfo;

    public void SetBrowserInfo(BrowserInfo browserInfo)
    {
        this.browserInfo = browserInfo;        
    }

    public BrowserInfo GetBrowserInfo()
    {
        // Until SetBrowserInfo is called, a new empty BrowserInfo is returned on each call instead
        // of null.
        return this.browserInfo ?? new BrowserInfo();
    }

    public string GetCpuInfo()
    {
        return cpuInfo;
    }

    public string GetOsInfo()
    {
        return osInfo;
    }

    public void SetCPUInfo(string cpuInfo)
    {
        this.cpuInfo = cpuInfo;
    }

    public void SetOSInfo(string osInfo)
    {
        this.osInfo = osInfo;
    }
}
