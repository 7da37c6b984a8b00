/*
 * Records which connection links, pins and bus members a signal traversal has already visited, so
 * that each is processed once. The static Create methods build the keys, and callers must use the
 * same shape of key to add and to look up. Only VisitedConnectionLinks and VisitedPins are filled
 * by methods here. The bus-link map and the two hidden-pin collections are public, and callers
 * fill them.
 */
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Model;
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Model;
using Rt_Schematic;
using SchematicUtils = Melnotro.Sch.Core.DesignUtils.SchematicUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Base.Collections;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class CompilationState
    {
        /// <summary>
        /// Membership depends on ObjectInfo equality. Entries come from CreateConnectionLinkVisit
        /// keys or straight from a signal's Objects.
        /// </summary>
        public HashSet<SignalCreator.Model.ObjectInfo> VisitedConnectionLinks { get; } = new HashSet<SignalCreator.Model.ObjectInfo>();
        /// <summary>
        /// Keyed by (layer-2 id, hierarchy path, bus signal index) as built by CreateBusLinkVisit,
        /// so each bus member index at each hierarchy position maps to its own sub-signal.
        /// </summary>
        public Dictionary<Tuple<Layer2Id, HierarchyPath, int>, SignalInfo> BusLinkVisitToSubSignal { get; } = new Dictionary<Tuple<Layer2Id, HierarchyPath, int>, SignalInfo>();
        public HashSet<Tuple<Layer2Id, HierarchyPath>> VisitedPins { get; } = new HashSet<Tuple<Layer2Id, HierarchyPath>>();
        public List<PinInfo> VisitedHiddenPins { get; } = new List<PinInfo>();
        /// <summary>
        /// Keys ignore letter case, so names that differ only in case share one bucket of pins.
        /// </summary>
        public MultiMap<string, PinInfo> VisitedAlternateHiddenPins { get; } = new MultiMap<string, PinInfo>(StringComparer.OrdinalIgnoreCase);

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public static Melnotro.Sch.SignalCreator.Model.ObjectInfo CreateConnectionLinkVisit(Core.Design.ConnectionLink connectionLink, HierarchyPath hierarchyPath, int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null, int? repeatValue = null)
        {
            // The object id is derived from the link's connections type. The visit always carries
            // Layer3Id.Empty.
            var objectId = SchematicUtils.ConvertToObjectId(connectionLink.GetConnectionsType());
            return new SignalCreator.Model.ObjectInfo(Layer3Id.Empty, objectId, connectionLink, hierarchyPath, busSignalIndex, harnessEntriesPath, repeatValue);
        }

        public static Tuple<Layer2Id, HierarchyPath, int> CreateBusLinkVisit(Layer2Id id, HierarchyPath hierarchyPath, int busSignalIndex)
        {
            return Tuple.Create(id, hierarchyPath, busSignalIndex);
        }

        public static Tuple<Layer2Id, HierarchyPath> CreatePinVisit(Layer2Id id, HierarchyPath hierarchyPath)
        {
            return Tuple.Create(id, hierarchyPath);
        }

        /// <summary>
        /// Only the visit key is stored. The connectionLink and signal arguments are not used.
        /// </summary>
        public void AddVisitedConnectionLink(SignalCreator.Model.ObjectInfo connectionLinkVisit, Core.Design.ConnectionLink connectionLink, SignalInfo signal)
        {
            VisitedConnectionLinks.Add(connectionLinkVisit);
        }

        /// <summary>
        /// Each signal object whose value is a ConnectionLink is stored as the signal's own
        /// ObjectInfo entry, not as a rebuilt key.
        /// </summary>
        public void AddVisitedConnectionLinks(SignalCreator.Model.SignalInfo signal)
        {
            foreach (var o in signal.Objects)
            {
                if (o.Value is Core.Design.ConnectionLink connectionLink)
                {
                    AddVisitedConnectionLink(o, connectionLink, signal);
                }
            }
        }

        /// <summary>
        /// Expects a key from CreatePinVisit. Tuples compare by their items, so a newly built key
        /// with an equal id and path matches a stored one.
        /// </summary>
        public bool IsVisited(Tuple<Layer2Id, HierarchyPath> pin)
        {
            return VisitedPins.Contains(pin);
        }
        /// <summary>
        /// Each pin is keyed by its Id and hierarchy path, and the signal argument is unused.
        /// Adding a pin twice has no effect because VisitedPins is a set.
        /// </summary>
        public void AddVisitedPins(IEnumerable<Tuple<Core.Design.Pin, HierarchyPath>> visitedPins, SignalCreator.Model.SignalInfo signal)
        {
            foreach (var visitedPin in visitedPins)
            {
                var visitPin = CreatePinVisit(visitedPin.Item1.Id, visitedPin.Item2);
                VisitedPins.Add(visitPin);
            }
        }
    }
}
