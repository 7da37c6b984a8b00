/*
 * Reports a wire whose connection link is unconnected, within a given schematic. The message names
 * the wire by the first and last of its sorted junction locations, taken from the link's active
 * junctions in that schematic. The schematic supplies both the display units and the document
 * path.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class UnconnectedWire : BaseViolation
    {
        private readonly ConnectionLink connectionLink;
        private readonly SchematicData schematic;

        public UnconnectedWire(TErrorKind errorKind, ConnectionLink connectionLink, SchematicData schematic)
            : base(errorKind, TConnectionCode.Link)
        {
            this.connectionLink = connectionLink;
            this.schematic = schematic;
        }

        public override string Description()
        {
            // Junction locations are sorted, and the smallest and largest are used as start and
            // end. A link with one junction reports the same point twice. At least one active
            // junction is needed for locations[0].
            var locations = connectionLink.GetJunctionsActive(schematic)
                .Select(junction => junction.Location)
                .OrderBy(location => location).ToList();

            var displayUnit = schematic.GetDisplaySystem();

            var start = GetLocationInCorrectForm(locations[0], displayUnit);
            var end = GetLocationInCorrectForm(locations[locations.Count - 1], displayUnit);

            return "Unconnected line (" + start + ") To (" + end + ")";
        }

        public override string DocumentPath()
        {
            return schematic.GetFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return connectionLink; }
        }
    }
}
