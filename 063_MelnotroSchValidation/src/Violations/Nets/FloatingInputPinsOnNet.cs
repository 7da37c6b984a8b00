/*
 * Reports a net whose input pins are floating. The constructor builds the affected list once:
 * first the connection link of the first offending pin that has a connection, if any, then every
 * offending pin. It also precomputes the pin-name string. DocumentPath uses the first list entry,
 * which is the link whenever one was found.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class FloatingInputPinsOnNet : BaseViolation
    {
        private readonly string netName;
        private readonly List<CoreObject> affectedObjects;
        private readonly string offendingPinsNames;

        public FloatingInputPinsOnNet(string netName, List<PinInfo> offendingPins, ISchematicsCollection schematics) : base(TErrorKind.FLOATING_INPUT_PINS, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.netName = netName;
            affectedObjects = new List<CoreObject>();

            // One connected pin is enough to reach the net's link. If no pin has a connection, the
            // list holds only the pins.
            var connectedPin = offendingPins.FirstOrDefault(p => p.Value.HasConnection())?.Value;
            if (!(connectedPin is null))
            {
                // Finds the link in the connected pin's own schematic, using that pin's connection
                // id.
                var network = connectedPin.GetSchematic(schematics).GetConnectionLink(connectedPin.GetConnectionId());
                affectedObjects.Add(network);
            }

            affectedObjects.AddRange(offendingPins.Select(p => p.Value));      

            // The descriptor marks pins that come from an alternate part, as reported by
            // DoesItComeFromAlternatePart.
            this.offendingPinsNames = GetMultipleValuesString(offendingPins.Select(p => ObjectsDescriptorsUtils.GetPinDescriptor(p.Value, p.DoesItComeFromAlternatePart())), ",");
        }

        public override string Description()
        {
            return "Net " + netName + " contains floating input pins (" + offendingPinsNames + ")";
        }

        public override string DocumentPath()
        {
            // Returns null when the list is empty, that is, when there are no offending pins and
            // no link.
            return affectedObjects.FirstOrDefault()?.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects => affectedObjects;
    }
}
