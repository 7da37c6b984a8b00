// Stand-in for the host WPF control library's text formatting extensions (Melnotro.Controls.Wpf): text split into runs and links.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Melnotro.Controls.Wpf
{
    public static class TextFormatExtensions
    {
        private static readonly Regex UrlRegex = new Regex(@"\b(https?://|www\.)\S+", RegexOptions.IgnoreCase);

        public static IEnumerable<Inline> WpfFormatTextWithUrls(this string text)
        {
            var result = new List<Inline>();
            var position = 0;
            foreach (Match match in UrlRegex.Matches(text ?? string.Empty))
            {
                if (match.Index > position)
                    result.Add(new Run(text.Substring(position, match.Index - position)));
                var address = match.Value.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value;
                result.Add(new Hyperlink(new Run(match.Value)) { NavigateUri = new Uri(address) });
                position = match.Index + match.Length;
            }
            if (position < (text ?? string.Empty).Length)
                result.Add(new Run(text.Substring(position)));
            return result;
        }
    }
}
