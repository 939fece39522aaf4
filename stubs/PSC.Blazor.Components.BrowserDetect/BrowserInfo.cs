// Stand-in for the PSC.Blazor.Components.BrowserDetect package (not served by NuGet here): the
// project only stores and hands back a BrowserInfo, so it is a plain class.
namespace PSC.Blazor.Components.BrowserDetect;

public class BrowserInfo
{
}
