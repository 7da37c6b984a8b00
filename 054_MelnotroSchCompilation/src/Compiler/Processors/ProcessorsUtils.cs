using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
    /// <summary>
    /// Joins the bus, wide and sub-signals that the processors create: a wide signal is one bus
    /// link's range, its sub-signals are the single nets at each index, and a bus signal gathers
    /// the wide signals of connected bus links.
    /// </summary>
    internal static class ProcessorsUtils
    {
        /// <summary>
        /// Gives the bus signal the wide signal's sub-signals and remembers the wide signal's
        /// context by its id, so the bus range can later be worked out from all of them.
        /// </summary>
        public static void CopyWideSignalSubSignalsToBusSignal(SignalInfo busSignal, SignalInfo wideSignal,
            Dictionary<Layer3Id, WideSignalContext> wideSignalsContexts)
        {
            if (!(wideSignal.Context is WideSignalContext wideContext))
            {
                return;
            }

            wideSignalsContexts[wideSignal.Id] = wideContext;
            if (busSignal.Context is BusSignalContext busContext)
            {
                busContext.AddSubSignalsIds(wideContext.SubSignalsIds.Where(id => !busContext.SubSignalsIds.Contains(id)).ToList());
            }
        }

        /// <summary>
        /// On each sheet instance where both signals have a local part, the local bus signal gets
        /// the local wide signal and its sub-signals.
        /// </summary>
        public static void TryConnectBusAndWideSignalsLocally(GlobalSignalInfo busSignal, GlobalSignalInfo wideSignal,
            Dictionary<Layer3Id, WideSignalContext> wideSignalsContexts)
        {
            if (busSignal == null || wideSignal == null)
            {
                return;
            }

            foreach (var (localBus, localWide) in MatchLocalSignals(busSignal, wideSignal))
            {
                if (localBus.Context is BusSignalContext localBusContext && localWide.Context is WideSignalContext localWideContext)
                {
                    localBusContext.AddWideSignalId(localWide.Id);
                    localBusContext.AddSubSignalsIds(localWideContext.SubSignalsIds.Where(id => !localBusContext.SubSignalsIds.Contains(id)).ToList());
                    wideSignalsContexts[localWide.Id] = localWideContext;
                }
            }
        }

        /// <summary>
        /// On each sheet instance where both signals have a local part, the local sub-signal and the
        /// local wide signal point at each other.
        /// </summary>
        public static void TryConnectSubAndWideSignalsLocally(GlobalSignalInfo subSignal, GlobalSignalInfo wideSignal)
        {
            if (subSignal == null || wideSignal == null)
            {
                return;
            }

            foreach (var (localSub, localWide) in MatchLocalSignals(subSignal, wideSignal))
            {
                if (localSub.Context is SubSignalContext localSubContext && localWide.Context is WideSignalContext localWideContext)
                {
                    localSubContext.SetWideSignalId(localWide.Id);
                    if (!localWideContext.SubSignalsIds.Contains(localSub.Id))
                    {
                        localWideContext.AddSubSignalId(localSub.Id);
                    }
                }
            }
        }

        private static IEnumerable<(LocalSignalInfo, LocalSignalInfo)> MatchLocalSignals(GlobalSignalInfo first, GlobalSignalInfo second)
        {
            foreach (var localFirst in first.LocalSignals)
            {
                var localSecond = second.LocalSignals.FirstOrDefault(local =>
                    ReferenceEquals(local.SchematicData, localFirst.SchematicData) && local.HierarchyPath.Equals(localFirst.HierarchyPath));
                if (localSecond != null)
                {
                    yield return (localFirst, localSecond);
                }
            }
        }
    }
}
