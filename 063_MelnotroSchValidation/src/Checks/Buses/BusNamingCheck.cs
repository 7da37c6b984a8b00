/*
 * Collects the naming objects on a bus connection link, grouped by bus width and by bus kind, and
 * reports width mismatches, mixed forward and reverse label ordering, and generic labels mixed
 * with other kinds. Check(ConnectionLink, ...) clears both maps, then feeds each active net label
 * and each qualifying connected pin through the private Check(BusSignals, CoreObject). After that
 * it counts the distinct keys in each map. Violations go to the reporter delegate given at
 * construction, with the link's no-ERC info. Schematics and CompiledData must be set before Check
 * runs, and the maps are shared state reset on each call, so calls must not overlap.
 */
using System;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Buses;
using Rt_Util;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Buses
{
    /// <summary>
    /// Checks for bus naming related errors on a connection link.
    /// </summary>
    // Corresponds to RT_Erc.MF_ErcCheckBusFields.
    // Corresponds to RT_Erc.MF_ErcInit for TYPE_TEST_BUS_NAMING.
    public class BusNamingCheck
    {
        /// <summary>
        /// Receives each violation with its suppression info; the owner decides where violations
        /// end up.
        /// </summary>
        private readonly Action<BaseViolation, NoErcsCollectiveInfo> violationReporter;

        /// <summary>
        /// Resolves the link's sheet by schematic ID; it must be set before Check or the lookup
        /// fails.
        /// </summary>
        public ISchematicsCollection Schematics { get; set; }

        /// <summary>
        /// Passed into every violation this class creates.
        /// </summary>
        public CompiledData CompiledData { get; set; }

        /// <summary>
        /// Maps a bus width (signal count) to the objects naming the link with that width; for
        /// example, labels with 8 and 4 signals give keys 8 and 4, and two keys mean a width
        /// mismatch.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CoreObject>>
            busWidthToNamingObjects =
                new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CoreObject>>();

        /// <summary>
        /// Undefined kinds are never stored, so only defined kinds count toward the ordering and
        /// generic checks.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<TBusKind, System.Collections.Generic.List<CoreObject>>
            busKindToNamingObjects =
                new System.Collections.Generic.Dictionary<TBusKind, System.Collections.Generic.List<CoreObject>>();

        public BusNamingCheck(Action<BaseViolation, NoErcsCollectiveInfo> violationReporter)
        {
            this.violationReporter = violationReporter;
        }

        public void Check(ConnectionLink connectionLink, SuppressionProvider suppressionProvider)
        {
            if (!connectionLink.Is(ConnectionType.eBus))
            {
                return;
            }

            // Both maps hold per-link state; without clearing, objects from an earlier link would
            // join this link's comparison.
            this.busWidthToNamingObjects.Clear();
            this.busKindToNamingObjects.Clear();

            var sheet = Schematics.Get(connectionLink.GetSchematicId());

            foreach (var netLabel in connectionLink.GetNetLabelsActive(sheet))
            {
                Check(netLabel.Signals.Value, netLabel);
            }

            foreach (var pinBase in connectionLink.GetConnectedPinsActive(sheet))
            {
                // Transverse errors on bus connector pins reported for sheet symbols etc. in separate check.
                if (IsBusConnectorPin(pinBase))
                {
                    continue;
                }

                // A pin that names the net is recorded as itself; otherwise a pin whose owner
                // names the net is recorded as that owner, so the violation points at the owner.
                // Pins where neither is a naming object are ignored.
                if (pinBase.IsNamingObject())
                {
                    Check(pinBase.Signals.Value, pinBase);
                }
                else if (pinBase.OwnerObject.IsNamingObject())
                {
                    Check(pinBase.Signals.Value, pinBase.OwnerObject);
                }
            }

            // Two or more distinct widths, such as keys 8 and 4, give one violation that lists all
            // objects grouped by width.
            if (this.busWidthToNamingObjects.Count > 1)
            {
                violationReporter(
                    new MismatchedBusWidths(
                        TErrorKind.TYPE_TEST_BUS_WIDTH_MISMATCH,
                        CompiledData,
                        connectionLink,
                        busWidthToNamingObjects),
                    suppressionProvider.GetNoErcsCollectiveInfo(connectionLink));
            }

            // Both inner checks can fire for one link: Forward, Reverse and Generic together yield
            // an ordering violation and a mixed-generic violation.
            if (this.busKindToNamingObjects.Count > 1)
            {
                // Violate mismatched bus labels ordering only if both forward and reverse bus labels are present.
                if (this.busKindToNamingObjects.ContainsKey(TBusKind.Reverse)
                    && this.busKindToNamingObjects.ContainsKey(TBusKind.Forward))
                {
                    violationReporter(
                        new MismatchedBusLabelOrdering(
                            TErrorKind.TYPE_TEST_BUS_LABEL_ORDERING_MISMATCH,
                            CompiledData,
                            connectionLink,
                            busKindToNamingObjects),
                        suppressionProvider.GetNoErcsCollectiveInfo(connectionLink));
                }

                // Generic alongside any other defined kind is reported; Generic alone never gets
                // here because more than one key is required.
                if (this.busKindToNamingObjects.ContainsKey(TBusKind.Generic))
                {
                    violationReporter(
                        new MixedGenericAndNumericBusLabels(
                            TErrorKind.TYPE_TEST_MIXED_GENERIC_AND_NUMERIC_BUS_LABEL,
                            CompiledData,
                            connectionLink,
                            busKindToNamingObjects),
                        suppressionProvider.GetNoErcsCollectiveInfo(connectionLink));
                }
            }
        }

        private void Check(BusSignals busSignals, CoreObject namingObject)
        {
            // A zero-width name adds nothing to the width map, but its kind may still be recorded
            // below.
            int busWidth = busSignals.Count();
            if (busWidth > 0)
            {
                if (!this.busWidthToNamingObjects.TryGetValue(
                        busWidth,
                        out System.Collections.Generic.List<CoreObject> spots))
                {
                    // The new list is assigned to spots inside the Add call, so the Add after the
                    // if works for both new and existing keys.
                    this.busWidthToNamingObjects.Add(busWidth, spots = new System.Collections.Generic.List<CoreObject>());
                }

                spots.Add(namingObject);
            }

            TBusKind busKind = busSignals.BusKind;
            if (busKind != TBusKind.Undefined)
            {
                if (!this.busKindToNamingObjects.TryGetValue(
                        busKind,
                        out System.Collections.Generic.List<CoreObject> spots))
                {
                    this.busKindToNamingObjects.Add(busKind, spots = new System.Collections.Generic.List<CoreObject>());
                }

                spots.Add(namingObject);
            }
        }

        /// <summary>
        /// Only a Pin can qualify; other PinBase types always return false.
        /// </summary>
        private bool IsBusConnectorPin(PinBase pinBase)
        {
            // Corresponds to MO_IsBusConnectorPin.
            if (pinBase is Pin pin)
            {
                var designItemId = pin.OwnerObject.SchData.GetDesignItemId();
                if (designItemId != null)
                {
                    // Matching ignores case, so an ID written as "jb" counts as well; a null ID
                    // has already fallen through to false.
                    if (designItemId.Equals("BUSCONNECTOR_I_O", StringComparison.OrdinalIgnoreCase)
                        || designItemId.Equals("BUSCONNECTOR_O_I", StringComparison.OrdinalIgnoreCase)
                        || designItemId.Equals("BUSCONNECTOR_IO", StringComparison.OrdinalIgnoreCase)
                        || designItemId.Equals("JB", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
