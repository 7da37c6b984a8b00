// Stand-in for the host BOM engine's Melnotro.ActiveBOM.OctopartApi: the part search page of a manufacturer part.
using System;

namespace Melnotro.ActiveBOM
{
    public static class OctopartApi
    {
        public static string GetOctopartUrl(string manufacturer, string partNumber) =>
            string.IsNullOrEmpty(partNumber) ? null : "https://octopart.com/search?q=" + Uri.EscapeDataString(((manufacturer ?? "") + " " + partNumber).Trim());
    }
}
