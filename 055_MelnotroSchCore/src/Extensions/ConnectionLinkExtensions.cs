/*
 * Extension methods that read a connection link's junctions, segments, pins, net labels,
 * directives and bus entries through a masking data provider and keep only objects the provider
 * does not report as masked. The list methods are lazy, so masking is checked when the caller
 * enumerates, not when the method is called. The trace-object and harness-type queries build on
 * the filtered pin and net label lists.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Core.Extensions
{
    public static class ConnectionLinkExtensions
    {
        public static IEnumerable<Junction> GetJunctionsActive(this ConnectionLink link, IMaskingDataProvider dataProvider)
        {
            return link.GetJunctions(dataProvider).Where(junction => !dataProvider.IsMasked(junction));
        }

        public static IEnumerable<Segment> GetSegmentsActive(this ConnectionLink link, IMaskingDataProvider dataProvider)
        {
            return link.GetSegments(dataProvider).Where(segment => !dataProvider.IsMasked(segment));
        }

        public static IEnumerable<PinBase> GetConnectedPinsActive(this ConnectionLink link, IMaskingDataProvider dataProvider)
        {
            return link.GetConnectedPins(dataProvider).Where(pin => !dataProvider.IsMasked(pin));
        }

        public static IEnumerable<NetLabel> GetNetLabelsActive(this ConnectionLink link, IMaskingDataProvider dataProvider, bool withoutRepetition = false)
        {
            return link.GetNetLabels(dataProvider, withoutRepetition).Where(netLabel => !dataProvider.IsMasked(netLabel));
        }

        /// <summary>
        /// Any stops at the first yielded trace object, so the lazy iterator below runs only until
        /// one match is found.
        /// </summary>
        public static bool HasAnyTraceObjectActive(this ConnectionLink link, IMaskingDataProvider dataProvider, bool ignoreObjectsBusType = false)
        {
            return link.GetTraceObjectsActive(dataProvider, ignoreObjectsBusType).Any();
        }

        public static IEnumerable<DirectiveObject> GetDirectiveObjectsActive(this ConnectionLink link, IMaskingDataProvider dataProvider, bool withoutRepetition = false)
        {
            return link.GetDirectiveObjects(dataProvider, withoutRepetition).Where(directiveObject => !dataProvider.IsMasked(directiveObject));
        }

        /// <summary>
        /// Ids are resolved to T through the provider; ids that come back null are dropped before
        /// the mask check, so IsMasked never receives a null.
        /// </summary>
        public static IEnumerable<T> GetDirectiveObjectsWithTheseFromBlanketsActive<T>(this ConnectionLink link, IMaskingDataProvider dataProvider, bool withoutRepetition = false) where T : DirectiveObject
        {
            return link.GetDirectiveObjectsIdsWithTheseFromBlankets(dataProvider, withoutRepetition)
                       .Select(dataProvider.GetObject<T>)
                       .Where(directiveObject => directiveObject != null && !dataProvider.IsMasked(directiveObject));
        }

        public static IEnumerable<BusEntryEndpoint> GetBusEntryEndpointsActive(this ConnectionLink link, IMaskingDataProvider dataProvider, bool withoutRepetition = false)
        {
            return link.GetBusEntryEndpoints(dataProvider, withoutRepetition).Where(busEntry => !dataProvider.IsMasked(busEntry));
        }

        public static bool IsMasked(this ConnectionLink link, IMaskingDataProvider dataProvider)
        {
            return dataProvider.IsMasked(link);
        }

        /// <summary>
        /// Net labels are yielded first, then pins. Unless ignoreObjectsBusType is set, an object
        /// is kept only when its signal kind matches the link: bus-signal labels on a bus link,
        /// non-bus labels on any other link.
        /// </summary>
        public static IEnumerable<ITraceObject> GetTraceObjectsActive(this ConnectionLink link, IMaskingDataProvider dataProvider, bool ignoreObjectsBusType = false)
        {
            bool isBusLink = link.Is(ConnectionType.eBus);
            foreach (var netLabel in link.GetNetLabelsActive(dataProvider, withoutRepetition: true))
            {
                // && binds tighter than ||, so this reads (bus link and bus label) or (non-bus
                // link and non-bus label).
                if (ignoreObjectsBusType || (isBusLink && netLabel.Signals.Value.IsBusSignalsLabel() || !isBusLink && !netLabel.Signals.Value.IsBusSignalsLabel()))
                {
                    yield return netLabel;
                }
            }

            foreach (var pin in link.GetConnectedPinsActive(dataProvider))
            {
                if (ignoreObjectsBusType || (isBusLink && pin.Signals.Value.IsBusSignalsLabel() || !isBusLink && !pin.Signals.Value.IsBusSignalsLabel()))
                {
                    // A pin that is not a trace object itself is represented by its owner; if
                    // neither is a trace object, the pin yields nothing.
                    if (pin is ITraceObject traceObject) yield return traceObject;
                    else if (pin.OwnerObject is ITraceObject ownerTraceObject) yield return ownerTraceObject;
                }
            }
        }

        public static bool HasAnyHarnessTypeConnected(this ConnectionLink link, IMaskingDataProvider dataProvider, out IReadOnlyList<string> harnessTypes)
        {
            // The list is materialized so the count can be checked; the same harness type may
            // appear more than once when several pins carry it.
            harnessTypes = link.GetConnectedHarnessTypes(dataProvider, analyzeOnlyHarnessConnectorOutputs: false).ToList();
            return harnessTypes.Count > 0;
        }

        /// <summary>
        /// Returns the lowest harness type by the alphanumeric comparator, or false with null when
        /// none is found. For candidates "B" then "A", the first pass takes "B" because the result
        /// is still null, and "A" replaces it if the comparator ranks it lower.
        /// </summary>
        public static bool TryGetConnectedHarnessTypeToUse(this ConnectionLink link, IMaskingDataProvider dataProvider, bool analyzeOnlyHarnessConnectorOutputs, out string harnessTypeToUse)
        {
            harnessTypeToUse = null;
            foreach (var harnessType in link.GetConnectedHarnessTypes(dataProvider, analyzeOnlyHarnessConnectorOutputs))
            {
                if (string.IsNullOrEmpty(harnessTypeToUse) || (harnessType.Length > 0 &&
                    Base.Utils.AlphaNumericComparatorFast.Instance.Compare(harnessType, harnessTypeToUse) < 0))
                {
                    harnessTypeToUse = harnessType;
                }
            }

            return !(harnessTypeToUse is null);
        }

        /// <summary>
        /// Harness connector outputs always count; pins owned by ports, and sheet entries, count
        /// only when analyzeOnlyHarnessConnectorOutputs is false. The type is read from the pin,
        /// falling back to its owner, and null or empty types are skipped, so the caller's Length
        /// check always passes.
        /// </summary>
        private static IEnumerable<string> GetConnectedHarnessTypes(this ConnectionLink link, IMaskingDataProvider dataProvider, bool analyzeOnlyHarnessConnectorOutputs)
        {
            foreach (var currentPin in link.GetConnectedPinsActive(dataProvider))
            {
                if (currentPin is HarnessConnectorOutput || (!analyzeOnlyHarnessConnectorOutputs && (currentPin.OwnerObject is Port || currentPin is SheetEntry)))
                {
                    var harnessType = (currentPin as IHasHarnessType)?.GetHarnessType() ?? (currentPin.OwnerObject as IHasHarnessType)?.GetHarnessType();
                    if (!string.IsNullOrEmpty(harnessType))
                    {
                        yield return harnessType;
                    }
                }
            }
        }

        public static bool HasAnySuperHarnessTypeConnected(this ConnectionLink link, IMaskingDataProvider dataProvider, out IReadOnlyList<System.Tuple<string, string>> superHarnessTypes)
        {
            superHarnessTypes = link.GetConnectedSuperHarnessTypes(dataProvider).ToList();
            return superHarnessTypes.Count > 0;

        }

        /// <summary>
        /// Pairs the owner's harness type with the entry's designator for harness entries other
        /// than harness connector outputs, skipping empty types.
        /// </summary>
        private static IEnumerable<System.Tuple<string, string>> GetConnectedSuperHarnessTypes(this ConnectionLink link, IMaskingDataProvider dataProvider)
        {
            foreach (var currentPin in link.GetConnectedPinsActive(dataProvider))
            {
                if (currentPin is HarnessEntry harnessEntry && !(harnessEntry is HarnessConnectorOutput))
                {
                    var harnessType = harnessEntry.OwnerObject.GetHarnessType();
                    if (harnessType.Length > 0)
                    {
                        yield return System.Tuple.Create(harnessType, harnessEntry.Designator);
                    }
                }
            }
        }

    }    
}
