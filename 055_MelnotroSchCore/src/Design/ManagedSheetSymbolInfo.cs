/*
 * Immutable value pairing a revision identifier string with a read-only list of schematic names.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    public struct ManagedSheetSymbolInfo
    {
        public string RevisionGuid { get; }

        public IReadOnlyList<string> SchematicsNames { get; }

        public ManagedSheetSymbolInfo(string revisionGuid, IReadOnlyList<string> schematicsNames)
        {
            RevisionGuid = revisionGuid;
            SchematicsNames = schematicsNames;
        }
    }
}
