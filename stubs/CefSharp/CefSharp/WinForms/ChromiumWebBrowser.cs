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
    }
}
