/*
 * Small shared helpers: a check for characters that file names cannot hold, which still accepts
 * backslashes; a string-to-enum parse; and a URL builder that reads a base address from the
 * client's product info.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Dxp.Classes;
using Rt_EDMS;
using IULB_FolderFilter = Rt_EDMS.IULB_FolderFilter;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Helpers
{
    public static class CommonHelper
    {
        /// <summary>
        /// Backslash is removed from the set so that a relative path such as A\B passes, while
        /// slash, colon and the other invalid file-name characters still fail.
        /// </summary>
        private static readonly IEnumerable<char> IllegalPathChars = Path.GetInvalidFileNameChars().Except("\\");

        public static bool IsInvalidPathChars(string pathName)
        {
            return pathName.Any(ch => IllegalPathChars.Contains(ch));
        }

        public static T FromString<T>(this string value)
        {
            // Throws when value names no member of T, since the match is case-sensitive, and also
            // throws when T is not an enum.
            return (T)Enum.Parse(typeof(T), value);
        }
        
        public static string GetProductInfoUrl(string key, string path = "")
        {
            // With no such key under URLs the result is an empty string rather than an exception.
            if (DXP.GlobalVars.Client.ProductInfo().TryGetValue("URLs", key, out var urlString))
            {
                var url = new Uri(urlString);
                if (!string.IsNullOrEmpty(path))
                {
                    url = url.Append(path);
                }
                // Rebuilds the URL from the listed components, escaped.
                return url.GetComponents(UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.Port | UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);
            }
            return string.Empty;
        }
    }
}
