/*
 * Shared logic for sheet objects that carry a name and may form a bus. PortsCollector derives from
 * it, and the project collector also handles cross-sheet connector collectors as this kind. Adding
 * an object records its name through the base TryAdd, and for a bus also each member signal, then
 * registers the collector with the project collector by name. It also groups the names of bus
 * objects by bus prefix: the first name under a prefix registers the collector for that prefix,
 * and removing the last name unregisters it. Subclasses supply the object and its signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Collectors
{
    public abstract class PortRelativesBaseCollector : BaseCollector
    {
        /// <summary>
        /// Maps a bus prefix to the names of the bus objects that use it. Prefix lookup ignores
        /// case, but the lists keep each name in the case it was added.
        /// </summary>
        private readonly Dictionary<string, List<string>> busPrefixToPortRelativesNames = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        protected PortRelativesBaseCollector(Layer2Id schematicId) : base(schematicId)
        {
        }
        protected PortRelativesBaseCollector(PortRelativesBaseCollector portRelativesBaseCollector) : base(portRelativesBaseCollector)
        {
            foreach(var pair in portRelativesBaseCollector.busPrefixToPortRelativesNames)
            {
                // Each list is copied, so the two collectors never share a list.
                busPrefixToPortRelativesNames.Add(pair.Key, new List<string>(pair.Value));
            }
        }

        protected void AddedObject(IProjectScopeObjectsCollector projectCollector, Design.PartBase portRelative, BusSignals portRelativeSignals)
        {
            TryAdd(portRelative.GetName(), portRelative.Id, text =>
            {
                projectCollector.AddCollector(text, this);
                if(portRelativeSignals.IsBusSignalsLabel())
                {
                    // Example: ports A then B, both with prefix P. When the callback runs for A it
                    // finds no entry, creates [A] and registers P with the project collector. For
                    // B it only appends, giving [A, B].
                    if(!busPrefixToPortRelativesNames.TryGetValue(portRelativeSignals.BusPrefix, out List<string> relativeNames))
                    {
                        busPrefixToPortRelativesNames.Add(portRelativeSignals.BusPrefix, relativeNames = new List<string>());
                        projectCollector.AddCollectorByBusPrefix(portRelativeSignals.BusPrefix, this);
                    }
                    relativeNames.Add(portRelative.GetName());
                }
            });

            if(portRelativeSignals.IsBusSignalsLabel())
            {
                foreach(string signal in portRelativeSignals.GetSignals())
                {
                    TryAdd(signal, portRelative.Id, text => projectCollector.AddCollector(text, this));
                }
            }
        }

        protected void RemovedObject(IProjectScopeObjectsCollector projectCollector, Design.PartBase portRelative, BusSignals portRelativeSignals)
        {
            TryRemove(portRelative.GetName(), portRelative.Id, text =>
            {
                projectCollector.RemoveCollector(text, this);
                if(portRelativeSignals.IsBusSignalsLabel() && busPrefixToPortRelativesNames.TryGetValue(portRelativeSignals.BusPrefix, out List<string> relativeNames))
                {
                    // The list holds the name as first added; names match without case.
                    int index = relativeNames.FindIndex(name => string.Equals(name, portRelative.GetName(), StringComparison.OrdinalIgnoreCase));
                    // Continuing the example: removing A leaves [B] and P stays registered.
                    // Removing B empties the list, so the entry is dropped and P is unregistered
                    // from the project collector.
                    if(index >= 0)
                    {
                        relativeNames.RemoveAt(index);
                    }
                    if(relativeNames.Count == 0)
                    {
                        busPrefixToPortRelativesNames.Remove(portRelativeSignals.BusPrefix);
                        projectCollector.RemoveCollectorByBusPrefix(portRelativeSignals.BusPrefix, this);
                    }
                }
            });

            if(portRelativeSignals.IsBusSignalsLabel())
            {
                foreach(string signal in portRelativeSignals.GetSignals())
                {
                    TryRemove(signal, portRelative.Id, text => projectCollector.RemoveCollector(text, this));
                }
            }
        }

        public Dictionary<string, List<string>>.KeyCollection GetBusPrefixes()
        {
            // Returns the dictionary's live key view, which changes as prefixes are added or
            // removed.
            return busPrefixToPortRelativesNames.Keys;
        }

        public IEnumerable<string> GetPortRelativesNamesByBusPrefix(string busPrefix)
        {
            // An unknown prefix gives an empty sequence rather than null. Otherwise the stored
            // list itself is returned.
            busPrefixToPortRelativesNames.TryGetValue(busPrefix, out var portRelativesNames);
            return portRelativesNames ?? Enumerable.Empty<string>();
        }
    }
}
