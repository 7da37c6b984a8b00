using System;
using System.Collections.Generic;

namespace ProjectHistory.Utility
{
    internal static class UrlCommandHelper
    {
        /// <summary>
        /// A URL command gets the query of its dxp:// link, e.g. "VaultGUID=A&amp;ProjectGUID=B"; values are unescaped.
        /// </summary>
        public static Dictionary<string, string> ParseParameters(string parameters)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (parameters ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    result[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                }
            }

            return result;
        }
    }
}
