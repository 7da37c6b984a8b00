/*
 * Reports a port that has no matching sheet entry on a sheet symbol. The one port drives
 * everything: its name and its location, converted to the schematic's display units, form the
 * message. Its schematic file gives the document path, and it is the sole affected object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class PortNotLinkedToSheetSymbol : BaseViolation
    {
        private readonly Port port;

        public PortNotLinkedToSheetSymbol(Port port)
            : base(TErrorKind.PortNotLinkedToSheetSymbol, TConnectionCode.Link)
        {
            this.port = port;
        }

        public override string Description()
        {
            var location = GetLocationInCorrectForm(port.Location, port.GetSchematicDisplaySystem());

            return "Port " + port.GetName() + " not matched to Sheet Entry at " + location;
        }

        public override string DocumentPath()
        {
            return port.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return port; }
        }
    }
}
