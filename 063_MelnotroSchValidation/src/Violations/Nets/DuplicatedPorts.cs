/*
 * Reports ports that share one name on a sheet. The constructor sorts the given list by location,
 * so Description lists the locations in that order. The first port after sorting supplies both the
 * display system and the document path.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Base.Utils;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class DuplicatedPorts : BaseViolation
    {
        private readonly string name;
        private readonly List<Port> ports;

        public DuplicatedPorts(TErrorKind errorKind, string name, List<Port> ports) : base(errorKind, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.name = name;
            this.ports = ports;
            // Sorts the caller's own list in place rather than a copy. Description and
            // DocumentPath index ports[0], so the list must not be empty.
            ports.Sort((p1, p2) => p1.Location.CompareTo(p2.Location));
        }

        public override string Description()
        {
            var objectName = BasicTypes.GetWorkspaceObjectIdEnumAsString(TWorkspaceObjectId.PORTOBJECT);
            string portName = ObjectsDescriptorsUtils.GetNetItemDescriptor(name, false, objectName);
            var displaySystem = ports[0].GetSchematicDisplaySystem();
            // Every location is formatted in the first port's display system, and the locations
            // are joined with AndSeparator.
            string portLocations = GetMultipleValuesString(ports.Select(port => GetLocationInCorrectForm(port.Location, displaySystem)),AndSeparator);
            return "Sheet contains duplicate ports " + portName + " at " + portLocations;
        }

        public override string DocumentPath()
        {
            return ports[0].GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects => ports;
    }
}
