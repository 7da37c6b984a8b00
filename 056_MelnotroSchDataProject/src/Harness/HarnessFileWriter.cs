/*
 * Serializes harness definitions into the one-line-per-type format the reader parses, ordered by
 * harness type with the default string comparer, and writes the whole text in one call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Data.Project.Harness
{
    public static class HarnessFileWriter
    {
        public static void Write( string harnessFile, IEnumerable<HarnessConnectorDef> harnessDefinitions )
        {
            var sb = new StringBuilder();
            foreach (var harnessDef in harnessDefinitions.OrderBy( harnessDef => harnessDef.HarnessType ))
            {
                if (harnessDef.IsLocked)
                {
                    sb.Append( HarnessFileConstants.LockedKeyword );
                }

                sb.Append( harnessDef.HarnessType );
                sb.Append( '=' );

                var entries = harnessDef.Entries;
                // Entries are joined with commas, with no trailing comma; a definition without
                // entries is written as its type followed by '='.
                foreach (var harnessConnectorEntry in entries.TakeAllButLast())
                {
                    sb.Append( harnessConnectorEntry );
                    sb.Append( ',' );
                }

                var lastEntry = entries.LastOrDefault();
                if (lastEntry != null)
                {
                    sb.Append( lastEntry );
                }

                sb.AppendLine();
            }

            FileHelper.WriteFileSafe( harnessFile, sb.ToString() );
        }
    }
}
