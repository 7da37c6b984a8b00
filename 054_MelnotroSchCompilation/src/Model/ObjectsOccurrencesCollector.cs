/*
 * Builds lookup tables once, in the constructor, over every object occurrence of the given
 * signals, and then answers queries from them without reading the project again. Occurrences are
 * grouped twice: by id and type for exact lookups, and by id alone for the typed queries, which
 * filter on the runtime class of each occurrence's value. The first occurrence of each id-and-type
 * pair also records schematic handles that point back to that pair. Unknown keys give an empty
 * list or an undefined pair, never an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.Model
{
    /// <summary>
    /// Indexes every occurrence (object at a hierarchy path, bus index or harness path) that the
    /// compiled signals reach, by the schematic object it stands for, and the schematic objects'
    /// handles by the object they belong to (a wire's handle leads to its net's link).
    /// </summary>
    public class ObjectsOccurrencesCollector
    {
        /// <summary>
        /// Shared empty result for misses, so callers never receive null.
        /// </summary>
        private static readonly IReadOnlyList<ObjectInfo> NoOccurrences = new ObjectInfo[0];

        /// <summary>
        /// Keyed by the occurrence value's id together with its object type, so two types that
        /// share one id are kept apart.
        /// </summary>
        private readonly Dictionary<(Layer2Id, TObjectId), List<ObjectInfo>> occurrences = new Dictionary<(Layer2Id, TObjectId), List<ObjectInfo>>();
        /// <summary>
        /// The same occurrences keyed by id alone; the typed getters filter this list by the
        /// value's class.
        /// </summary>
        private readonly Dictionary<Layer2Id, List<ObjectInfo>> occurrencesById = new Dictionary<Layer2Id, List<ObjectInfo>>();
        /// <summary>
        /// Maps a handle to its owner's id and type, comparing handles while ignoring case; the
        /// first key to claim a handle keeps it.
        /// </summary>
        private readonly Dictionary<string, (Layer2Id ObjectLayer2Id, TObjectId ObjectId)> handles =
            new Dictionary<string, (Layer2Id ObjectLayer2Id, TObjectId ObjectId)>(StringComparer.OrdinalIgnoreCase);

        public ObjectsOccurrencesCollector(ProjectData project, IEnumerable<SignalInfo> signals)
        {
            foreach (var objectInfo in signals.SelectMany(signal => signal.Objects))
            {
                var key = (objectInfo.Value.Id, objectInfo.Type);
                // Handles are recorded only when a key is first seen, so each id-and-type pair is
                // asked for its handles once rather than once per occurrence.
                if (!occurrences.TryGetValue(key, out var list))
                {
                    occurrences.Add(key, list = new List<ObjectInfo>());
                    AddHandles(project, objectInfo, key);
                }

                list.Add(objectInfo);
                if (!occurrencesById.TryGetValue(objectInfo.Value.Id, out var byId))
                {
                    occurrencesById.Add(objectInfo.Value.Id, byId = new List<ObjectInfo>());
                }

                byId.Add(objectInfo);
            }
        }

        public IReadOnlyList<ObjectInfo> GetObjectOccurrences(Layer2Id id, TObjectId type)
        {
            return occurrences.TryGetValue((id, type), out var list) ? list : NoOccurrences;
        }

        public IEnumerable<ObjectInfo> GetConnectionLinkOccurrences(Layer2Id connectionLinkId) => GetOccurrences<ConnectionLink>(connectionLinkId);

        public IEnumerable<ObjectInfo> GetHarnessEntryOccurrences(Layer2Id harnessEntryId) => GetOccurrences<HarnessEntry>(harnessEntryId);

        /// <summary>
        /// Gets the object and type that a schematic object's handle stands for; an unknown handle
        /// gives an empty id and <see cref="TObjectId.eObj_Undefined"/>.
        /// </summary>
        public (Layer2Id ObjectLayer2Id, TObjectId ObjectId) GetObjectDetails(string objectHandle)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key.
            if (objectHandle != null && handles.TryGetValue(objectHandle, out var details))
            {
                return details;
            }

            return (default(Layer2Id), TObjectId.eObj_Undefined);
        }

        /// <summary>
        /// On a hit this returns a lazy filter over the stored list; on a miss it returns the
        /// shared empty array.
        /// </summary>
        private IEnumerable<ObjectInfo> GetOccurrences<T>(Layer2Id id) where T : CoreObject
        {
            return occurrencesById.TryGetValue(id, out var list) ? list.Where(o => o.Value is T) : NoOccurrences;
        }

        /// <summary>
        /// An object with schematic data adds its own handle, and a connection link also adds the
        /// handle of each of its connections, so a wire's handle resolves to the link's key. When
        /// the link's schematic is not found, its connections add nothing.
        /// </summary>
        private void AddHandles(ProjectData project, ObjectInfo objectInfo, (Layer2Id, TObjectId) key)
        {
            if (objectInfo.Value is IHasSchData hasSchData)
            {
                AddHandle(hasSchData.GetSchData()?.GetHandle(), key);
            }

            if (objectInfo.Value is ConnectionLink connectionLink)
            {
                var schematic = connectionLink.GetSchematic(project);
                if (schematic == null)
                {
                    return;
                }

                foreach (var connection in connectionLink.GetConnections(schematic.GetCoreObject))
                {
                    AddHandle(connection.GetSchData()?.GetHandle(), key);
                }
            }
        }

        private void AddHandle(string handle, (Layer2Id, TObjectId) key)
        {
            // Null or empty handles are skipped, and an existing entry is never overwritten.
            if (!string.IsNullOrEmpty(handle) && !handles.ContainsKey(handle))
            {
                handles.Add(handle, key);
            }
        }
    }
}
