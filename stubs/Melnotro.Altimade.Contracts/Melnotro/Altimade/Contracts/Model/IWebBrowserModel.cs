// Stand-in for the Altimade contracts' Melnotro.Altimade.Contracts.Model.IWebBrowserModel: an embedded browser.
namespace Melnotro.Altimade.Contracts.Model
{
    public interface IWebBrowserModel
    {
        void SetCookie(string url, string name, string value, bool secure, bool httpOnly, bool hasExpires, long expires);

        void NavigateTo(string url);
    }
}
