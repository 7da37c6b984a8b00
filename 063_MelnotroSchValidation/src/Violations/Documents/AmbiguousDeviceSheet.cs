/*
 * Reports that a device sheet file name resolves ambiguously, carrying the file name and the sheet
 * symbols involved. The file name itself is returned as the document path, instead of a path read
 * from one of the symbols. The read-only list of symbols is returned as-is as the affected
 * objects.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class AmbiguousDeviceSheet : BaseViolation
    {
        private readonly string deviceSheetFileName;
        private readonly IReadOnlyList<SheetSymbol> sheetSymbols;

        public AmbiguousDeviceSheet(TErrorKind errorKind, string deviceSheetFileName, IReadOnlyList<SheetSymbol> sheetSymbols)
            : base(errorKind, TConnectionCode.Link)
        {
            this.deviceSheetFileName = deviceSheetFileName;
            this.sheetSymbols = sheetSymbols;
        }

        public override string Description()
        {
            return "Ambiguous Device Sheet Resolution for " + deviceSheetFileName;
        }

        public override string DocumentPath()
        {
            return deviceSheetFileName;
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { return sheetSymbols; }
        }
    }
}
