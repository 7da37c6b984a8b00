/*
 * Decides per power-object name and schematic whether the name is local. It is local when at least
 * one occurrence is wired through its connection link to an active pin owned by a Port. Results
 * are memoised by (name, schematic id) in a concurrent dictionary, so repeated queries skip the
 * connection scan.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using System.Collections.Concurrent;
using System.Linq;

namespace Melnotro.Sch.SignalCreator.Signals
{
    public class LocalPowerObjectsCollector
    {
        private readonly ISchematicsCollection schematics;
        /// <summary>
        /// Key is (power object name, schematic id). The value is the cached IsLocal result, and
        /// false results are cached too.
        /// </summary>
        private readonly ConcurrentDictionary<(string, Layer2Id), bool> localPowerObjects;

        public LocalPowerObjectsCollector(ISchematicsCollection schematics)
        {
            this.schematics = schematics;
            this.localPowerObjects = new ConcurrentDictionary<(string, Layer2Id), bool>();
        }

        private static bool IsLocal(string powerObjectName, SchematicData schematic)
        {
            // Returns at the first occurrence that reaches a Port. A name with no occurrences
            // gives false.
            foreach (var powerObjectID in schematic.GetPowerObjectsCollector().GetOccurrences(powerObjectName))
            {
                var powerObject = schematic.GetObject<PowerObject>(powerObjectID);
                var connectionId = powerObject.GetPin().GetConnectionId();
                var connectionLink = schematic.GetConnectionLink(connectionId);

                if (connectionLink.GetConnectedPinsActive(schematic).Any(pin => pin.OwnerObject is Port))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsLocal(string powerObjectName, Layer2Id schematicId)
        {
            // Lookup and insert are separate steps, so concurrent callers may both compute the
            // same key. TryAdd keeps the first stored value, and each caller returns its own
            // computed result.
            if (!this.localPowerObjects.TryGetValue((powerObjectName, schematicId), out bool exists))
            {
                var schematic = this.schematics.Get(schematicId);
                exists = IsLocal(powerObjectName, schematic);
                this.localPowerObjects.TryAdd((powerObjectName, schematicId), exists);
            }

            return exists;
        }
    }
}
