using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Edp.UI.Utils
{
    /// <summary>
    /// Comma separated text: items are trimmed and empty ones dropped when read, and joined with ", " when written.
    /// </summary>
    public class DelimitedText
    {
        private const char Delimiter = ',';

        public IEnumerable<string> Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Enumerable.Empty<string>();
            }

            return text.Split(Delimiter).Select(item => item.Trim()).Where(item => item.Length > 0).ToList();
        }

        public string ToString(IEnumerable<string> items)
        {
            return string.Join(Delimiter + " ", items);
        }
    }
}
