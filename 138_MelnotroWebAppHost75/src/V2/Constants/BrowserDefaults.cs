using Melnotro.WebAppHost75.Constants;

namespace Melnotro.WebAppHost.V2.Constants
{
    public static class BrowserDefaults
    {
        /// <summary>
        /// A new browser shows a blank page until it is sent somewhere.
        /// </summary>
        public const string StartAddress = UriConsts.AboutBlank;
    }
}
