using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.SignalCreator.Project
{
    /// <summary>
    /// A read-only view of the sheet hierarchy, giving parent, child and sheet-symbol lookups
    /// limited to the main-path schematics.
    /// </summary>
    public class ProjectStructure
    {
        /// <summary>
        /// A shared empty result, so that no list is allocated on every lookup that finds nothing.
        /// </summary>
        private static readonly List<SchematicEntryInfo> EmptyEntryInfos = new List<SchematicEntryInfo>(0);

        public TFlattenMode HierarchyMode { get; }
        public IReadOnlyDictionary<Layer2Id, SchematicEntry> SchematicEntries { get; }
        public IReadOnlyDictionary<Layer2Id, SchematicEntry> SchematicEntriesWithIgnores { get; }
        public Layer2Id TopSchematicId { get; }
        public IReadOnlyList<Layer2Id> NoMainPathSchematicsIds { get; }

        public ProjectStructure(TFlattenMode hierarchyMode, IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntries,
            IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntriesWithIgnores, Layer2Id topSchematicId,
            IReadOnlyList<Layer2Id> noMainPathSchematicsIds)
        {
            HierarchyMode = hierarchyMode;
            SchematicEntries = schematicEntries;
            SchematicEntriesWithIgnores = schematicEntriesWithIgnores;
            TopSchematicId = topSchematicId;
            NoMainPathSchematicsIds = noMainPathSchematicsIds;
        }

        public SchematicEntry GetSchematicEntry(Layer2Id schematicId)
        {
            SchematicEntries.TryGetValue(schematicId, out SchematicEntry schematicEntry);
            return schematicEntry;
        }

        public bool IsSchematicInMainPath(Layer2Id schematicId)
        {
            return SchematicEntries.ContainsKey(schematicId);
        }

        /// <summary>
        ///     It is possible that a schematic has multiple parents in the FLAT IERRCHY case. So the method can return
        ///     multiple schematics in that case.
        /// </summary>
        /// <param name="schematicId">A child schematic to search for parents</param>
        public IReadOnlyList<SchematicEntryInfo> GetSchematicParentSchematicsInfos(Layer2Id schematicId, bool ignoreScope = false)
        {
            // Outside the hierarchical modes there are no parent links, unless the caller sets
            // ignoreScope.
            if (!ignoreScope && !Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(HierarchyMode))
            {
                return EmptyEntryInfos;
            }

            // Only main-path schematics are searched; an unknown id or a null list gives an empty
            // result.
            SchematicEntries.TryGetValue(schematicId, out SchematicEntry schematicEntry);
            return schematicEntry?.GetParentSchematicsInfos() ?? EmptyEntryInfos;
        }

        /// <summary>
        ///     It is possible that a schematic has multiple children in the FLAT IERRCHY case. So the method can return
        ///     multiple schematics in that case.
        /// </summary>
        /// <param name="schematicId">Parent schematic to search for children</param>
        public IReadOnlyList<SchematicEntryInfo> GetSchematicChildSchematicsInfos(Layer2Id schematicId, bool ignoreScope = false)
        {
            // Same scope rule as the parent lookup.
            if (!ignoreScope && !Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(HierarchyMode))
            {
                return EmptyEntryInfos;
            }

            SchematicEntries.TryGetValue(schematicId, out SchematicEntry schematicEntry);
            return schematicEntry?.GetChildSchematicsInfos() ?? EmptyEntryInfos;
        }

        /// <summary>
        ///     Method returns all schematics that are connected to a sheet symbol given by id.
        ///     It is possible for a sheet symbol to be included in multiple paths (in flat hierarchy mode). As a result, the
        ///     method will return multiple schematics.
        /// </summary>
        /// <param name="sheetSymbolId">Id of a sheet symbol to search for in schematics </param>
        public IEnumerable<Layer2Id> GetSchematicIdsOfSheetSymbol(Layer2Id sheetSymbolId)
        {
            // Deferred: the query is evaluated on each enumeration and skips the ignored-channel
            // entries.
            return SchematicEntries.Values.Where(schEntry => schEntry.IsChildOfGivenSheetSymbol(sheetSymbolId)).Select(entry => entry.SchematicId);
        }

        /// <summary>
        ///     Get schematic entries with ignores. This means that in the schematics hierarchy are also included schematics that
        ///     are in the ignored channel.
        /// </summary>
        public IReadOnlyDictionary<Layer2Id, SchematicEntry> GetSchematicEntriesWithIgnores()
        {
            return SchematicEntriesWithIgnores;
        }

        public IEnumerable<SchematicData> GetNoMainPathSchematics(ISchematicsCollection schematics)
        {
            foreach (var id in NoMainPathSchematicsIds)
            {
                // Ids missing from the collection are skipped silently.
                if (schematics.TryGet(id, out SchematicData schematicData))
                {
                    yield return schematicData;
                }
            }
        }
    }
}
