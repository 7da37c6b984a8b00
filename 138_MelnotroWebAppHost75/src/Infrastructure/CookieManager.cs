using RT_WebAppHost;

namespace Melnotro.WebAppHost75.Infrastructure
{
    /// <summary>
    /// The cookies of the browsers the factory makes.
    /// </summary>
    public class CookieManager : IWebCookieManager
    {
    }
}
