/*
 * Keeps, for one schematic, a map from a text to the ids of the objects that carry it, which
 * subclasses fill through TryAdd and TryRemove. A list is created when its text first appears and
 * dropped when its last id goes. The callback runs only at those two moments, so a listener sees
 * one add and one remove per text, however many ids share it. The copy constructor gives each text
 * a new list, so the two collectors can change independently afterwards.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Collectors
{
    public abstract class BaseCollector
    {
        public Layer2Id SchematicId { get; }

        /// <summary>
        /// Keys ignore case, so "VCC" and "vcc" share one list and fire one callback between them.
        /// </summary>
        private readonly Dictionary<string, List<Layer2Id>> occurrences = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);

        protected BaseCollector(Layer2Id schematicId)
        {
            this.SchematicId = schematicId;
        }

        protected BaseCollector(BaseCollector collector)
        {
            this.SchematicId = collector.SchematicId;
            foreach (KeyValuePair<string, List<Layer2Id>> entry in collector.occurrences)
            {
                // A new list per key, so adding or removing ids in either collector leaves the
                // other's lists untouched.
                this.occurrences.Add(entry.Key, new List<Layer2Id>(entry.Value));
            }
        }

        public IReadOnlyDictionary<string, List<Layer2Id>> Occurrences
        {
            get { return occurrences; }
        }

        /// <summary>
        /// Shared read-only empty result, so an unknown name yields an empty list rather than null.
        /// </summary>
        private static readonly IReadOnlyList<Layer2Id> EmptyIds = new List<Layer2Id>().AsReadOnly();

        public IReadOnlyList<Layer2Id> GetOccurrences(string name)
        {
            if (occurrences.TryGetValue(name, out List<Layer2Id> ids))
            {
                return ids;
            }

            return EmptyIds;
        }

        /// <summary>
        /// Example: adding "A" with id 1 and then "A" with id 2 calls the action once, for the
        /// first add, and leaves the list [1, 2].
        /// </summary>
        protected void TryAdd(string text, Layer2Id id, Action<string> newOccurrenceAction)
        {
            if (!occurrences.TryGetValue(text, out List<Layer2Id> ids))
            {
                occurrences.Add(text, ids = new List<Layer2Id>());
                newOccurrenceAction.Invoke(text);
            }

            ids.Add(id);
        }

        protected void TryRemove(string text, Layer2Id id, Action<string> removedOccurrenceAction)
        {
            if (occurrences.TryGetValue(text, out List<Layer2Id> ids))
            {
                // List.Remove drops only the first equal id, so an id added twice stays listed
                // after one removal.
                ids.Remove(id);
                if (ids.Count == 0)
                {
                    // The key is dropped before the callback, so a callback that reads Occurrences
                    // no longer finds the text.
                    occurrences.Remove(text);
                    removedOccurrenceAction.Invoke(text);
                }
            }
        }
    }
}
