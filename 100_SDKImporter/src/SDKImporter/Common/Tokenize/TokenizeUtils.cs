using System.Collections.Generic;
using System.Text;

namespace SDKImporter.Common.Tokenize
{
    internal static class TokenizeUtils
    {
        /// <summary>
        /// Splits a line at white space; a "quoted" word is one token, its quotes kept only when
        /// preserveQuotes is set.
        /// </summary>
        public static List<Token> Tokenise(string line, bool preserveQuotes = false)
        {
            var tokens = new List<Token>();
            if (line == null)
            {
                return tokens;
            }
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                var sb = new StringBuilder();
                if (line[i] == '"')
                {
                    if (preserveQuotes) sb.Append('"');
                    i++;
                    while (i < line.Length && line[i] != '"')
                    {
                        sb.Append(line[i++]);
                    }
                    if (i < line.Length)
                    {
                        if (preserveQuotes) sb.Append('"');
                        i++;
                    }
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    {
                        sb.Append(line[i++]);
                    }
                }
                tokens.Add(new Token(sb.ToString()));
            }
            return tokens;
        }

        /// <summary>
        /// The token at index, or an empty token past the end of the line.
        /// </summary>
        public static Token SecureGetAt(this List<Token> tokens, int index)
        {
            return index >= 0 && index < tokens.Count ? tokens[index] : new Token(string.Empty);
        }
    }
}
