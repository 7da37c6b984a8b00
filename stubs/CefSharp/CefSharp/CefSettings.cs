// Stand-in for CefSharp.CefSettings: the engine's start settings.
namespace CefSharp
{
    public class CefSettings
    {
    }
}
