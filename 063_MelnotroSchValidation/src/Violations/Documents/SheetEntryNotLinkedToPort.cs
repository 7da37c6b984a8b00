/*
 * Reports a sheet entry that has no matching port, the counterpart of PortNotLinkedToSheetSymbol.
 * The single sheet entry provides the designator and location for the message and its schematic
 * file for the document path. It is also yielded as the only affected object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class SheetEntryNotLinkedToPort : BaseViolation
    {
        private readonly SheetEntry sheetEntry;

        public SheetEntryNotLinkedToPort(SheetEntry sheetEntry)
            : base(TErrorKind.SheetEntryNotLinkedToPort, TConnectionCode.Link)
        {
            this.sheetEntry = sheetEntry;
        }

        public override string Description()
        {
            var location = GetLocationInCorrectForm(sheetEntry.Location, sheetEntry.GetSchematicDisplaySystem());

            return "Sheet-Entry " + sheetEntry.Designator + " not matched to Port at " + location;
        }

        public override string DocumentPath()
        {
            return sheetEntry.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return sheetEntry; }
        }
    }
}
