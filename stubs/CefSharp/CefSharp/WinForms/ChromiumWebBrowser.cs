// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: holds the address it is sent to; it renders nothing.
namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser
    {
        public ChromiumWebBrowser(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        public void Load(string url) => Address = url;

        /// <summary>The browser's window; the stand-in renders nothing, so it has none.</summary>
        public System.IntPtr Handle => System.IntPtr.Zero;

        public bool Focus() => false;
    }
}
