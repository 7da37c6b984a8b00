/*
 * Reports a bus entry whose far side carries a name whose index the bus's net label does not
 * contain. For each bus link named by a net label, it walks the link's active bus entry endpoints,
 * follows each entry's other endpoint to the link that endpoint connects to, and takes that link's
 * name. It then asks the bus label's signals whether that name's index exists. Each miss becomes
 * one violation, suppressed by the bus link's no-ERC info.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Buses;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Buses
{
    // Corresponds to RT_Session.bgit_AddBusEntryOutOfRange.
    public class BusIndexOutOfRangeCheck : SchematicViolationCheck
    {
        public BusIndexOutOfRangeCheck() : base(new[] { TErrorKind.TYPE_TEST_BUS_ENTRY_OUT_OF_RANGE })
        {
        }

        public override void Visit(ConnectionLink connectionLink)
        {
            if (!connectionLink.Is(ConnectionType.eBus))
            {
                return;
            }

            // The link's name source must be a net label with parsed signals; any other source
            // object, or a label whose Signals value is null, ends the check for this link with no
            // violation.
            var netLabel = connectionLink.GetConnectionName(Schematic).SourceObject as NetLabel;
            var netLabelSignals = netLabel?.Signals.Value;
            if (netLabelSignals == null)
            {
                return;
            }

            // Bus entry have two endpoints, each in different connection link since these links are not connected.
            foreach (BusEntryEndpoint busEntryInBusEntryConnectionLink in connectionLink.GetBusEntryEndpointsActive(Schematic))
            {
                BusEntryEndpoint busEntryInOtherConnectionLink = busEntryInBusEntryConnectionLink.OwnerObject.GetOtherEndpoint(busEntryInBusEntryConnectionLink.Id);
                // A far endpoint with no connection has no link or name to compare, so it is
                // skipped.
                if (busEntryInOtherConnectionLink.HasConnection())
                {
                    Layer2Id otherConnectionId = busEntryInOtherConnectionLink.GetConnectionId();
                    ConnectionLink otherConnectionLink = Schematic.GetConnectionLink(otherConnectionId);
                    // The far link's name source may not be a net label, in which case the as-cast
                    // below passes null as the violation's label.
                    var signals = otherConnectionLink.GetConnectionName(Schematic);
                    // Only the IndexDoesNotExist result raises a violation; every other
                    // CheckIfContains result passes.
                    if (netLabelSignals.CheckIfContains(signals.Value) == BusSignalsContentCheckResult.IndexDoesNotExist)
                    {
                        // Suppression comes from the bus link, not the far link, so no-ERC markers
                        // on the bus side govern this violation.
                        var noErcInfo = Suppression.GetNoErcsCollectiveInfo(connectionLink);

                        // Implements RT_Transverse.MT_TB_CompareIndices check.
                        AddViolation(
                            new BusIndexOutOfRange(
                                TErrorKind.TYPE_TEST_BUS_ENTRY_OUT_OF_RANGE,
                                connectionLink,
                                otherConnectionLink,
                                signals.SourceObject as NetLabel),
                            noErcInfo);
                    }
                }
            }
        }
    }
}
