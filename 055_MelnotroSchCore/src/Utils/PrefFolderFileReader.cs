using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Core.Utils
{
    public class PrefFolderFileReader
    {
        private const string PrefFolderFileName = "PrefFolder.ini";

        private readonly string[] fileLines;
        /// <summary>
        /// Checked in order with prefix matching, so the bare "[" must stay last as the catch-all
        /// for other section headers.
        /// </summary>
        private readonly List<Tuple<string, PrefFolderFileSection>> prefFolderFileSections =
            new List<Tuple<string, PrefFolderFileSection>>
            {
                Tuple.Create("[Previous Locations]", PrefFolderFileSection.ePreviousLocations),
                Tuple.Create("[Preference Location]", PrefFolderFileSection.ePreferenceLocation),
                Tuple.Create("[", PrefFolderFileSection.eUnknown)
            };

        /// <summary>
        /// We use file lines here instead of an instance of Win32.Configuration/ConfigRetriever because we
        /// need to support multiple identifiers on the same line. ConfigRetriever supports only one
        /// identifier per line and does not return keys without a value
        /// (e.g. returns false instead of String.Empty for eEnvironmentDefaultsFolder) that we need to
        /// fallback to the legacy implementation in this case.
        /// </summary>
        public PrefFolderFileReader()
        {
            string prefFolderFilePath = System.IO.Path.Combine(
                IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.GetMelnotroSystemFolderPath(),
                PrefFolderFileName);

            fileLines = FileHelper.ReadFileSafe(prefFolderFilePath);
        }
        
        public string GetPreference(PrefFolderFileSection prefSection, string prefIdentHeader)
        {
            // Lines before any section header belong to eUnknown, so they match only when eUnknown
            // is asked for.
            PrefFolderFileSection currSection = PrefFolderFileSection.eUnknown;

            foreach (string currFileLine in fileLines)
            {
                if (currFileLine.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                {
                    currSection = prefFolderFileSections.First(
                                    section => currFileLine.StartsWith(section.Item1,
                                        StringComparison.OrdinalIgnoreCase))
                        .Item2;
                    continue;
                }

                if (currSection != prefSection)
                {
                    continue;
                }

                // Lines without "=" are skipped; the key is not trimmed, so spaces around it stop
                // a match.
                int valueDelimiterSep = currFileLine.IndexOf('=');
                if (valueDelimiterSep == -1)
                {
                    continue;
                }

                // The first matching key wins; the value is everything after the first "=", so it
                // may itself hold "=".
                string currIdent = currFileLine.Substring(0, valueDelimiterSep);
                if (currIdent.Equals(prefIdentHeader, StringComparison.OrdinalIgnoreCase))
                {
                    return currFileLine.Substring(valueDelimiterSep + 1);
                }
            }

            // A missing key and a key with an empty value both give an empty string.
            return string.Empty;
        }
    }
}
