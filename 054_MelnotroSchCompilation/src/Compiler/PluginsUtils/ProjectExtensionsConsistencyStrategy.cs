using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.Compilation.Compiler.PluginsUtils
{
    /// <summary>
    /// Base of the strategies that repair what the project keeps beside its sheets (annotations,
    /// variations) under unique-id paths ("\SheetSymbolId\...\PartId") after the sheets' unique ids
    /// were regenerated. A path is matched against the paths the project has now: each of its ids
    /// stands for itself or for the ids it was mapped to on the sheet that holds it.
    /// </summary>
    public abstract class ProjectExtensionsConsistencyStrategy
    {
        private const char PathSeparator = '\\';

        private readonly ProjectData project;
        private readonly ProjectStructure structure;
        private readonly ProjectHierarchies hierarchies;

        /// <summary>
        /// Old unique id to its new ones, for each schematic that holds mappings.
        /// </summary>
        private readonly Dictionary<Layer2Id, Dictionary<string, List<string>>> newUniqueIdsBySchematic = new Dictionary<Layer2Id, Dictionary<string, List<string>>>();
        private readonly HashSet<string> oldUniqueIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Paths found so far, keyed by the path and its extension, so repeated paths (the same
        /// variation in every project variant) are matched once.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyList<(string UniqueIdPath, string PhysicalDesignator)>> matchesCache =
            new Dictionary<string, IReadOnlyList<(string, string)>>(StringComparer.OrdinalIgnoreCase);

        protected ProjectContainer Container { get; }

        protected ProjectExtensionsConsistencyStrategy(
            ProjectData project,
            ProjectStructure structure,
            ProjectHierarchies hierarchies,
            IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap,
            ProjectContainer container
        )
        {
            this.project = project;
            this.structure = structure;
            this.hierarchies = hierarchies;
            Container = container;

            foreach (var schematicMappings in uniqueIdMappingsMap)
            {
                // Mappings of a sheet that left the project have nothing to repair.
                var schematic = project.GetSchematicByPath(schematicMappings.Key);
                if (schematic == null) continue;

                if (!newUniqueIdsBySchematic.TryGetValue(schematic.Id, out var newUniqueIds))
                {
                    newUniqueIdsBySchematic.Add(schematic.Id, newUniqueIds = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase));
                }

                foreach (var mappingInfo in schematicMappings.Value)
                {
                    if (!newUniqueIds.TryGetValue(mappingInfo.OldUniqueId, out var uniqueIds))
                    {
                        newUniqueIds.Add(mappingInfo.OldUniqueId, uniqueIds = new List<string>());
                    }

                    uniqueIds.Add(mappingInfo.NewUniqueId);
                    oldUniqueIds.Add(mappingInfo.OldUniqueId);
                }
            }
        }

        /// <summary>
        /// Tells whether the path has to be replaced and by which paths: those of the parts (or,
        /// for a sheet's path, the sheets) the project holds now that the path stands for. The
        /// original path stays among them when <paramref name="isOriginalUniqueIdNecessary"/> is
        /// set and the project still holds it. <paramref name="fixAction"/> gets (old path, new
        /// path, physical designator, whether the original path is dropped) for each new path.
        /// </summary>
        protected bool DoesUniqueIdPathHaveToBeReplaced(
            string uniqueIdPath,
            bool isOriginalUniqueIdNecessary,
            Action<string, string, string, bool> fixAction,
            out IReadOnlyList<string> uniqueIds
        )
        {
            uniqueIds = new[] { uniqueIdPath };
            var pathIds = SplitPath(uniqueIdPath);
            // Only a path that names a replaced id can change.
            if (!pathIds.Any(pathId => oldUniqueIds.Contains(pathId) || oldUniqueIds.Contains(TrimChannelValue(pathId))))
            {
                return false;
            }

            var cacheKey = uniqueIdPath + "|" + GetUniqueIdPathExtension();
            if (!matchesCache.TryGetValue(cacheKey, out var matches))
            {
                matchesCache.Add(cacheKey, matches = FindMatchingUniqueIdPaths(pathIds));
            }

            var fixedUniqueIds = matches
                .Where(match => isOriginalUniqueIdNecessary || !match.UniqueIdPath.Equals(uniqueIdPath, StringComparison.OrdinalIgnoreCase))
                .ToList();
            // A path that stands for nothing now, or only for itself, is kept as it is.
            if (fixedUniqueIds.All(match => match.UniqueIdPath.Equals(uniqueIdPath, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            var removeOriginal = !fixedUniqueIds.Any(match => match.UniqueIdPath.Equals(uniqueIdPath, StringComparison.OrdinalIgnoreCase));
            foreach (var match in fixedUniqueIds.Where(match => !match.UniqueIdPath.Equals(uniqueIdPath, StringComparison.OrdinalIgnoreCase)))
            {
                fixAction?.Invoke(uniqueIdPath, match.UniqueIdPath, match.PhysicalDesignator, removeOriginal);
            }

            uniqueIds = fixedUniqueIds.Select(match => match.UniqueIdPath).ToList();
            return true;
        }

        /// <summary>
        /// Told apart in the matches found: paths of the same text that the strategy matches
        /// differently (e.g. by the designator or the file name they belong to).
        /// </summary>
        protected virtual string GetUniqueIdPathExtension() => string.Empty;

        /// <summary>
        /// A part whose unique id can be used directly is found by that id on a sheet used once,
        /// when the path's sheet symbols lead nowhere.
        /// </summary>
        protected abstract bool CanPartUniqueIdBeUsedDirectly(string partUniqueId);

        protected abstract bool MatchesCurrentPartDesignator(Part part, HierarchyPath hierarchyPath, ProjectHierarchies hierarchies, ProjectData projectData);

        /// <summary>
        /// Whether a sheet's path (ending at the sheet symbol that places it) is the one looked for.
        /// </summary>
        protected abstract bool MatchesCurrentSchematicFileName(SheetSymbol sheetSymbol);

        private IReadOnlyList<(string, string)> FindMatchingUniqueIdPaths(IReadOnlyList<string> pathIds)
        {
            var matches = new List<(string UniqueIdPath, string PhysicalDesignator)>();
            var sheetSymbolIds = pathIds.Take(pathIds.Count - 1).ToList();
            var lastId = pathIds[pathIds.Count - 1];
            var partsByUniqueId = new List<(Part, HierarchyPath)>();

            foreach (var schematic in project.Schematics.Values)
            {
                if (!structure.IsSchematicInMainPath(schematic.Id)) continue;
                var hierarchyPaths = hierarchies.GetAllHierarchy(schematic.Id);
                if (hierarchyPaths == null) continue;

                foreach (var hierarchyPath in hierarchyPaths)
                {
                    // The path of the sheet itself: its bottom sheet symbol places the sheet.
                    if (hierarchyPath.Length == pathIds.Count && IsPathMatching(pathIds, hierarchyPath)
                        && project.Schematics.Get(hierarchyPath.GetBottomSchematicId())?.GetObject(hierarchyPath.GetBottomId()) is SheetSymbol sheetSymbol
                        && MatchesCurrentSchematicFileName(sheetSymbol))
                    {
                        matches.Add((hierarchyPath.GetUniqueIdsPathString(), hierarchyPath.GetBottomDesignator()));
                    }

                    var isPathMatching = hierarchyPath.Length == sheetSymbolIds.Count && IsPathMatching(sheetSymbolIds, hierarchyPath);
                    foreach (var part in schematic.GetCoreObjectsByType<Part>())
                    {
                        if (!IsIdMatching(lastId, string.Empty, part.GetUniqueId(), schematic.Id)) continue;
                        if (isPathMatching)
                        {
                            if (MatchesCurrentPartDesignator(part, hierarchyPath, hierarchies, project))
                            {
                                matches.Add((hierarchyPath.GetUniqueIdsPathString(part.GetUniqueId()), GetPhysicalDesignator(part, hierarchyPath)));
                            }
                        }
                        else if (hierarchyPaths.Count == 1)
                        {
                            partsByUniqueId.Add((part, hierarchyPath));
                        }
                    }
                }
            }

            if (matches.Count == 0 && CanPartUniqueIdBeUsedDirectly(lastId))
            {
                foreach (var (part, hierarchyPath) in partsByUniqueId)
                {
                    if (MatchesCurrentPartDesignator(part, hierarchyPath, hierarchies, project))
                    {
                        matches.Add((hierarchyPath.GetUniqueIdsPathString(part.GetUniqueId()), GetPhysicalDesignator(part, hierarchyPath)));
                    }
                }
            }

            // Several parts of one component share the path.
            return matches
                .GroupBy(match => match.UniqueIdPath, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToList();
        }

        private bool IsPathMatching(IReadOnlyList<string> pathIds, HierarchyPath hierarchyPath)
        {
            var ids = hierarchyPath.GetIdsPath();
            var schematicIds = hierarchyPath.GetSchematicIdsPath();
            var uniqueIds = hierarchyPath.GetUniqueIdsPath().ToList();
            for (var level = 0; level < pathIds.Count; level++)
            {
                // A channel's value stands before its sheet symbol's id ("2X" for channel 2 of X).
                var id = ids[level].ToString();
                var channelValue = uniqueIds[level].ToString();
                channelValue = channelValue.Substring(0, channelValue.Length - id.Length);
                if (!IsIdMatching(pathIds[level], channelValue, id, schematicIds[level]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The id of a path stands for the object that holds it, or for one it was mapped to on
        /// that object's sheet.
        /// </summary>
        private bool IsIdMatching(string pathId, string channelValue, string currentId, Layer2Id schematicId)
        {
            if (pathId.Equals(channelValue + currentId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (!pathId.StartsWith(channelValue, StringComparison.OrdinalIgnoreCase)
                || !newUniqueIdsBySchematic.TryGetValue(schematicId, out var newUniqueIds))
            {
                return false;
            }

            // Mappings of several project versions chain: A to B, then B to C.
            var visitedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var idsToVisit = new Queue<string>(new[] { pathId.Substring(channelValue.Length) });
            while (idsToVisit.Count != 0)
            {
                var oldId = idsToVisit.Dequeue();
                if (!visitedIds.Add(oldId) || !newUniqueIds.TryGetValue(oldId, out var mappedIds)) continue;
                if (mappedIds.Contains(currentId, StringComparer.OrdinalIgnoreCase)) return true;
                foreach (var mappedId in mappedIds)
                {
                    idsToVisit.Enqueue(mappedId);
                }
            }

            return false;
        }

        private string GetPhysicalDesignator(Part part, HierarchyPath hierarchyPath) =>
            ConnectionSignalUtils.GetComponentPhysicalDesignator(
                part,
                hierarchyPath,
                hierarchies,
                Container.ProjectOptions,
                project,
                Container.Annotations,
                Container
            );

        private static IReadOnlyList<string> SplitPath(string uniqueIdPath) =>
            uniqueIdPath.Split(new[] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries);

        private static string TrimChannelValue(string pathId) => pathId.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
    }
}
