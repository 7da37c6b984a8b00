/*
 * Scans an HTML report template for every occurrence of a signature prefix and extracts each full
 * signature token. It then compares the found tokens pairwise to see whether one is a prefix of
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDNAnalyzer.Source_Code.Report.Utils
{
    public static class ReportTemplateTester
    {
        private const string ErrorMessagePrefix = "SIGNATURE CHECKING WARNING: ";
        /// <summary>
        /// Characters allowed in a signature after its prefix: ASCII letters, digits, underscore,
        /// hyphen and space.
        /// </summary>
        private const string AvailChars = "qazwsxedcrfvtgbyhnujmikolpQAZWSXEDCRFVTGBYHNUJMIKOLP_0123456789- ";

        public static void CheckTemplate(string template, string signaturePrefix)
        {
            List<string> allSignatures = CollectAllSignatures(template, signaturePrefix);
            // Visits each unordered pair once (j > i); the Substring is cut to the shorter length,
            // so it stays in range.
            for (int i = 0; i < allSignatures.Count - 1; i++)
            {
                string iSign = allSignatures[i];
                for (int j = i + 1; j < allSignatures.Count; j++)
                {
                    string jSign = allSignatures[j];
                    if (!iSign.Equals(jSign))
                    {
                        if (jSign.Length > iSign.Length)
                        {
                            string jSignLess = jSign.Substring(0, iSign.Length);
                            if (iSign.Equals(jSignLess))
                            {
                            }
                        }
                        else
                        {
                            string iSignLess = iSign.Substring(0, jSign.Length);
                            if (jSign.Equals(iSignLess))
                            {
                            }
                        }
                    }
                }
            }
        }

        private static List<string> CollectAllSignatures(string template, string signaturePrefix)
        {
            int searchIndex = 0;
            List<string> allFoundSignatures = new List<string>();
            while(true)
            {
                int signStart = template.IndexOf(signaturePrefix, searchIndex);
                if(-1 == signStart)
                {
                    break;
                }

                int rawStart = signStart;
                // Extends the start backwards over a preceding "<!--", so the token includes the
                // comment opener; each check tests the character before the current start.
                // Example: "<!--sig_TablePlace:-->" with the prefix "sig" at index 4 gives a start
                // of 0.
                if (signStart > 0 && '-' == template[signStart - 1])
                {
                    signStart--;
                }
                if(signStart > 0 && '-' == template[signStart - 1])
                {
                    signStart--;
                }
                if(signStart > 0 && '!' == template[signStart - 1])
                {
                    signStart--;
                }
                if (signStart > 0 && '<' == template[signStart - 1])
                {
                    signStart--;
                }

                // The scan starts at the prefix's last character. ':' is not an allowed character,
                // so in the example above the token ends at "TablePlace".
                int signEnd = FindSignatureEnding(template, rawStart + signaturePrefix.Length - 1);
                if(-1 == signEnd)
                {
                    break;
                }

                // Searching resumes after the token, so no part of a found signature is collected
                // twice.
                searchIndex = signEnd + 1;

                string foundSign = template.Substring(signStart, signEnd - signStart + 1);
                allFoundSignatures.Add(foundSign);
            }

            return allFoundSignatures;
        }

        private static int FindSignatureEnding(string template, int startIndex)
        {
            int ending = startIndex;
            for (int i = startIndex + 1; i < template.Length; ++i)
            {
                if (!AvailChars.Contains(template[i]))
                {
                    break;
                }

                ending = i;
            }
            // Spaces are allowed inside a signature but trimmed from its end.
            while (' ' == template[ending])
            {
                ending--;
            }
            return ending;
        }
    }
}
