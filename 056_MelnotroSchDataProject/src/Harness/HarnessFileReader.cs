/*
 * Parses a harness file, in which each line holds an optional LOCKED; prefix, a harness type, '='
 * and comma-separated entries, into definitions keyed case-insensitively by type. Empty lines and
 * lines without '=' are skipped. When a type appears twice, only its first line counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Data.Project.Harness
{
    public static class HarnessFileReader
    {
        public static IReadOnlyDictionary<string, HarnessConnectorDef> Read( string harnessFile )
        {
            var result = new Dictionary<string, HarnessConnectorDef>( StringComparer.OrdinalIgnoreCase );
            foreach (string line in FileHelper.ReadFileSafe( harnessFile ))
            {
                if (line.Length == 0)
                {
                    continue;
                }

                // The keyword counts only at the start of the line after any leading spaces, and
                // the name begins right after it. For '  LOCKED;Conn=A,B', the keyword sits at 2,
                // the name starts at 9 and reads Conn, and the non-zero start also marks the
                // definition locked.
                int lockedKeywordStartIndex = line.TrimStart().StartsWith(HarnessFileConstants.LockedKeyword, StringComparison.OrdinalIgnoreCase) ? line.IndexOf( HarnessFileConstants.LockedKeyword, StringComparison.OrdinalIgnoreCase ) + HarnessFileConstants.LockedKeyword.Length : 0;
                var equalsIndex = line.IndexOf( '=' );
                if (equalsIndex == -1)
                {
                    continue;
                }

                string harnessDefName = line.Substring( lockedKeywordStartIndex, equalsIndex - lockedKeywordStartIndex ).Trim();
                if (result.ContainsKey( harnessDefName ))
                {
                    continue;
                }

                var harnessDef = new HarnessConnectorDef( harnessDefName, lockedKeywordStartIndex != 0 );
                // Entries are split on every comma and trimmed, so 'Conn=' yields one empty entry.
                foreach (string entry in line.Substring( equalsIndex + 1 ).Split(',').Select(lineSlice => lineSlice.Trim()))
                {
                    harnessDef.AddEntry( entry );
                }

                result.Add( harnessDefName, harnessDef );
            }

            return result;
        }
    }
}
