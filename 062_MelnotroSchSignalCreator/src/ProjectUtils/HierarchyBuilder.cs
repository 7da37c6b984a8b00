/*
 * Computes every hierarchy path through which each schematic is reached from the project top,
 * numbers the sheet symbol at the bottom of each path, and attaches room details to every path.
 * Build first fills ProjectHierarchies for all schematics. Only then does it create
 * HierarchyBuilderRoomDetails over that finished collection, because room naming looks up the
 * paths of other schematics. Paths are found by memoised recursion from a schematic up to its
 * parents, with each parent path extended downward through the parent's sheet symbol. Once a
 * schematic's paths are gathered, SetHierarchyPathsFields gives them local, global and
 * differentiate indices.
 */
using System;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using RT_Workspace;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    public class HierarchyBuilder
    {
        private readonly ISchematicsCollection schematics;
        private readonly ProjectStructure projectStructure;

        /// <summary>
        /// Cache of finished or in-progress path lists per schematic id; the same list objects are
        /// handed to ProjectHierarchies.
        /// </summary>
        private readonly Dictionary<Layer2Id, List<HierarchyPath>> schAllPaths =
            new Dictionary<Layer2Id, List<HierarchyPath>>();

        private HierarchyBuilder(ISchematicsCollection schematics, ProjectStructure projectStructure)
        {
            this.schematics = schematics;
            this.projectStructure = projectStructure;
        }

        /// <summary>
        /// Each call makes a new builder, so the cache lives for one build only.
        /// </summary>
        public static ProjectHierarchies Build(ProjectData project, ProjectStructure projectStructure,
            ProjectOptions projectOptions, Annotations annotations)
        {
            return new HierarchyBuilder(project.Schematics, projectStructure).Build(project, projectOptions, annotations);
        }

        private ProjectHierarchies Build(ProjectData project, ProjectOptions projectOptions, Annotations annotations)
        {
            var projectHierarchies = new ProjectHierarchies();
            foreach (var schematic in schematics.Values)
            {
                projectHierarchies.Add(schematic.Id, GetAllHierarchy(schematic.Id));
            }

            var hierarchyBuilderRoomDetails =
                new HierarchyBuilderRoomDetails(project, projectStructure, projectHierarchies, projectOptions, annotations);
            foreach (var schematic in schematics.Values)
            {
                foreach (HierarchyPath hierarchyPath in projectHierarchies.GetAllHierarchy(schematic.Id))
                {
                    projectHierarchies.AddRoomDetails(schematic.Id, hierarchyPath,
                        hierarchyBuilderRoomDetails.GetRoomDetails(schematic, hierarchyPath));
                }
            }

            return projectHierarchies;
        }

        private List<HierarchyPath> GetAllHierarchy(Layer2Id schematicId)
        {
            if (schAllPaths.TryGetValue(schematicId, out var allPaths))
            {
                return allPaths;
            }

            // The list is cached before recursing into parents, so a schematic revisited during
            // the recursion returns the partial list instead of recursing again.
            schAllPaths.Add(schematicId, allPaths = new List<HierarchyPath>());

            // Schematics outside the main path get no paths at all, while a non-hierarchical mode
            // gives a single empty path.
            if (!projectStructure.IsSchematicInMainPath(schematicId))
            {
                return allPaths;
            }

            if (!Melnotro.Sch.Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(projectStructure.HierarchyMode))
            {
                allPaths.Add(HierarchyPath.Empty);
                return allPaths;
            }

            var channelsInfos = new List<ChannelInfo>();
            var channelsInfosMap = new Dictionary<Tuple<string, Layer2Id>, ChannelInfo>();

            foreach (var schEntryInfo in projectStructure.GetSchematicParentSchematicsInfos(schematicId, false))
            {
                SchematicData parentSchematic = schematics.Get(schEntryInfo.ParentSchematicId);

                // Parent entries whose schematic is missing, or whose object is not a sheet
                // symbol, are skipped.
                if (parentSchematic?.GetObject(schEntryInfo.ParentSheetSymbolId) is SheetSymbol parentSheetSymbol)
                {
                    var sheetSymbolInstanceName = schEntryInfo.InstanceName;
                    var channelInfo = new ChannelInfo(parentSchematic.GetName(), sheetSymbolInstanceName,
                        schEntryInfo.ComesFromRepeatSheetSymbol, parentSheetSymbol.GetIndex(),
                        parentSheetSymbol.Location, parentSheetSymbol.Id);

                    // ChannelInfo equality keeps one entry per distinct sheet symbol use; the map
                    // keeps the first ChannelInfo seen for each pair of instance name and sheet
                    // symbol id.
                    if (!channelsInfos.Contains(channelInfo))
                    {
                        channelsInfos.Add(channelInfo);

                        var channelInfoKey =
                            Tuple.Create(sheetSymbolInstanceName, parentSheetSymbol.Id);
                        if (!channelsInfosMap.ContainsKey(channelInfoKey))
                        {
                            channelsInfosMap.Add(channelInfoKey, channelInfo);
                        }
                    }

                    // One new path is made per parent path, so a sheet symbol reached through two
                    // parent paths yields two child paths.
                    foreach (HierarchyPath path in GetAllHierarchy(parentSchematic.Id))
                    {
                        allPaths.Add(path.MoveDown(
                            parentSheetSymbol.Id, parentSheetSymbol.GetSchematicId(), sheetSymbolInstanceName));

                        // The path just added is the last element, so its bottom gets this entry's
                        // channel value and repeat index.
                        allPaths[allPaths.Count - 1].SetBottomChannelValue(schEntryInfo.ChannelValue);
                        allPaths[allPaths.Count - 1].SetBottomRepeatIndex(schEntryInfo.ChannelIndex);

                    }
                }
            }

            // A schematic with no usable parents, such as the top one, is reached by a single
            // empty path.
            if (allPaths.Count == 0)
            {
                allPaths.Add(HierarchyPath.Empty);
                return allPaths;
            }

            SetHierarchyPathsFields(allPaths, channelsInfos, channelsInfosMap);
            return allPaths;
        }

        private void SetHierarchyPathsFields(List<HierarchyPath> hierarchyPaths, List<ChannelInfo> channelsInfos,
            Dictionary<Tuple<string, Layer2Id>, ChannelInfo> channelsInfosMap)
        {
            // Sorting first makes each local index the rank of the sheet symbol among all the
            // parents' sheet symbols, in ChannelInfo order.
            channelsInfos.Sort();

            foreach (var hierarchyPath in hierarchyPaths)
            {
                var bottomSheetSymbol = Tuple.Create(hierarchyPath.GetBottomDesignator(), hierarchyPath.GetBottomId());
                // The key must match the instance name and sheet symbol id used when the path was
                // moved down; an unmatched pair makes the indexer throw KeyNotFoundException.
                var channelInfo = channelsInfosMap[bottomSheetSymbol];
                hierarchyPath.SetBottomLocalIndex(channelsInfos.IndexOf(channelInfo));
            }

            // The global index is the zero-based position after sorting all paths level by level
            // on designator plus local index.
            hierarchyPaths.Sort(new HierarchyPathByDesignatorWithLocalIndex());

            for (var i = 0; i < hierarchyPaths.Count; i++)
            {
                hierarchyPaths[i].SetBottomGlobalIndex(i);
            }

            var idx = 1;
            String lastName = null;
            // Paths are walked by bottom designator, then by channel value. Paths without a
            // channel get a counter that restarts at 1 whenever the designator changes (ignoring
            // case); channel paths get their global index plus one. For example, designators U1,
            // U1, U2 without channels give 1, 2, 1.
            foreach (HierarchyPath hierarchyPath in hierarchyPaths.OrderBy(e => e.GetBottomDesignator())
                         .ThenBy(e => e.GetBottomChannelValue()))
            {
                var name = hierarchyPath.GetBottomDesignator();
                if (lastName != null && name.Equals(lastName, StringComparison.OrdinalIgnoreCase))
                {
                    idx++;
                }
                else
                {
                    idx = 1;
                }

                hierarchyPath.SetBottomDifferentiateValue(
                    hierarchyPath.GetBottomChannelValue() == MultipleNames.NoChannel
                        ? idx
                        : hierarchyPath.GetBottomGlobalIndex() + 1);
                lastName = name;
            }
        }

        /// <summary>
        /// Value key for one use of a sheet symbol in a parent schematic; used both for
        /// deduplication and for ordering local indices.
        /// </summary>
        private struct ChannelInfo : IEquatable<ChannelInfo>, IComparable<ChannelInfo>
        {
            private readonly string schematicName;
            private readonly string channelName;
            private readonly bool fromRepeatSheetSymbol;
            private readonly int sheetSymbolIndex;
            private readonly Point sheetSymbolLocation;
            private readonly Layer2Id sheetSymbolId;

            public ChannelInfo(string schematicName, string channelName, bool fromRepeatSheetSymbol, int sheetSymbolIndex,
                Point sheetSymbolLocation, Layer2Id sheetSymbolId)
            {
                this.schematicName = schematicName;
                this.channelName = channelName;
                this.fromRepeatSheetSymbol = fromRepeatSheetSymbol;
                this.sheetSymbolIndex = sheetSymbolIndex;
                this.sheetSymbolLocation = sheetSymbolLocation;
                this.sheetSymbolId = sheetSymbolId;
            }

            public override bool Equals(object obj)
            {
                return obj is ChannelInfo channelInfo && Equals(channelInfo);
            }

            public bool Equals(ChannelInfo other)
            {
                return schematicName.Equals(other.schematicName, StringComparison.OrdinalIgnoreCase) &&
                       channelName.Equals(other.channelName, StringComparison.OrdinalIgnoreCase) &&
                       fromRepeatSheetSymbol == other.fromRepeatSheetSymbol &&
                       sheetSymbolIndex == other.sheetSymbolIndex &&
                       sheetSymbolLocation.Equals(other.sheetSymbolLocation) &&
                       sheetSymbolId.Equals(other.sheetSymbolId);
            }

            /// <summary>
            /// Hashes only the two names (ignoring case) and the index; values that are equal under
            /// Equals share these, so the hash stays consistent with equality.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = (int)19;
                    hashCode = (hashCode * 31) + StringComparer.OrdinalIgnoreCase.GetHashCode(schematicName);
                    hashCode = (hashCode * 31) + StringComparer.OrdinalIgnoreCase.GetHashCode(channelName);
                    hashCode = (hashCode * 31) + sheetSymbolIndex;
                    return hashCode;
                }
            }

            /// <summary>
            /// Orders by schematic name ignoring case, then instance name in alphanumeric order,
            /// then non-repeat before repeat. Ties then go to the higher sheet symbol index first,
            /// then the location in descending Point order, with the id string as the last
            /// tie-break.
            /// </summary>
            public int CompareTo(ChannelInfo other)
            {
                int result;

                result = string.Compare(schematicName, other.schematicName, StringComparison.OrdinalIgnoreCase);
                if (result != 0)
                {
                    return result;
                }

                result = AlphaNumericComparatorFast.Instance.Compare(channelName, other.channelName);
                if (result != 0)
                {
                    return result;
                }

                result = fromRepeatSheetSymbol.CompareTo(other.fromRepeatSheetSymbol);
                if (result != 0)
                {
                    return result;
                }

                result = other.sheetSymbolIndex - sheetSymbolIndex;
                if (result != 0)
                {
                    return result;
                }

                result = other.sheetSymbolLocation.CompareTo(sheetSymbolLocation);
                if (result != 0)
                {
                    return result;
                }

                return string.Compare(sheetSymbolId.ToString(), other.sheetSymbolId.ToString(),
                    StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Compares paths level by level on the designator joined to that level's local index; for
        /// example, designator CH with local index 2 compares as CH2. The first difference decides;
        /// otherwise the shorter path comes first. A null on either side counts as equal.
        /// </summary>
        private class HierarchyPathByDesignatorWithLocalIndex : IComparer<HierarchyPath>
        {
            public int Compare(HierarchyPath x, HierarchyPath y)
            {
                string NameGenerator(HierarchyPath hp, int idx) => hp.GetDesignatorsPath()[idx] + hp.GetLocalIndices()[idx];

                if (x == null || y == null)
                {
                    return 0;
                }

                int length = Math.Min(x.Length, y.Length);
                for (int i = 0; i < length; i++)
                {
                    int result = AlphaNumericComparatorFast.Instance.Compare(NameGenerator(x, i), NameGenerator(y, i));
                    if (result != 0)
                    {
                        return result;
                    }
                }

                return x.Length.CompareTo(y.Length);
            }
        }
    }
}
