/*
 * Stores, for each schematic id, the list of hierarchy paths at which that schematic appears, and
 * for each schematic-and-path pair the room details recorded for it. Paths are registered once
 * with Add and read back either as the list or as unique-id path strings; room details are keyed
 * by a HierarchyObjId built from the schematic id and the path.
 */
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using System.Collections.Generic;

namespace Melnotro.Sch.SignalCreator.Project
{
    public class ProjectHierarchies : IUniqueIdsPathsProvider
    {
        private readonly Dictionary<Layer2Id, List<HierarchyPath>> hierarchies = new Dictionary<Layer2Id, List<HierarchyPath>>();
        private readonly Dictionary<HierarchyObjId, RoomDetails> hierarchyToRoomDetails = new Dictionary<HierarchyObjId, RoomDetails>();

        public void Add(Layer2Id schematicId, List<HierarchyPath> schematicHierarchies)
        {
            // Dictionary.Add throws if the schematic id is already registered; the list is stored
            // as given.
            hierarchies.Add(schematicId, schematicHierarchies);
        }

        public IReadOnlyList<HierarchyPath> GetAllHierarchy(Layer2Id schematicId)
        {
            // Yields null for an unregistered schematic id, so GetAllUniqueIdsPaths and
            // IsSchematicInMultiPath throw a NullReferenceException for such an id.
            hierarchies.TryGetValue(schematicId, out var hierarchyPaths);
            return hierarchyPaths;
        }

        public IEnumerable<string> GetAllUniqueIdsPaths(Layer2Id schematicId)
        {
            foreach (var path in GetAllHierarchy(schematicId))
            {
                yield return path.GetUniqueIdsPathString();
            }
        }

        public bool IsSchematicInMultiPath(Layer2Id schematicId)
        {
            // True only when the schematic appears at two or more paths.
            return GetAllHierarchy(schematicId).Count > 1;
        }

        public void AddRoomDetails(Layer2Id schematicId, HierarchyPath hierarchyPath,
            RoomDetails roomDetails)
        {
            // Adding the same schematic and path twice throws, because Dictionary.Add rejects
            // duplicate keys.
            hierarchyToRoomDetails.Add(new HierarchyObjId(schematicId, hierarchyPath), roomDetails);
        }

        public RoomDetails GetRoomDetails(Layer2Id schematicId, HierarchyPath hierarchyPath)
        {
            hierarchyToRoomDetails.TryGetValue(new HierarchyObjId(schematicId, hierarchyPath), out var roomDetails);
            return roomDetails;
        }
    }
}
