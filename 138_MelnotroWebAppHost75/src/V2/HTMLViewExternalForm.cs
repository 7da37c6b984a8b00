using CefSharp.WinForms;
using Melnotro.WebAppHost.V2.Constants;
using RT_ClientServerInterface;

namespace Melnotro.WebAppHost.V2
{
    /// <summary>
    /// The browser form the host places in a document or scene: it sends the engine's browser to an
    /// address and tells the address it shows.
    /// </summary>
    public class HTMLViewExternalForm : IHTMLViewExternalForm
    {
        public HTMLViewExternalForm(bool useThemedBackground)
        {
            UseThemedBackground = useThemedBackground;
            Browser = new ChromiumWebBrowser(BrowserDefaults.StartAddress);
        }

        public bool UseThemedBackground { get; }

        protected ChromiumWebBrowser Browser { get; }

        public void NavigateTo(string argUrl)
        {
            NavigateToImpl(argUrl);
        }

        protected virtual void NavigateToImpl(string url)
        {
            Browser.Load(url);
        }

        public virtual string GetAddress()
        {
            return Browser.Address;
        }

        public virtual string GetCaption()
        {
            return Browser.Address;
        }

        public System.IntPtr GetHandle() => Browser.Handle;

        public void SetFocus() => Browser.Focus();
    }
}
