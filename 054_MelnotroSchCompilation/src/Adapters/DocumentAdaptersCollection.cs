/*
 * Builds the adapters for every schematic in the project data, once, at construction. Each
 * schematic gets one logical adapter, plus one physical adapter for every hierarchy path it
 * appears under. Logical adapters are indexed by schematic Id, file path, file name and unique id.
 * Physical adapters are indexed by schematic Id plus hierarchy path and are also attached to their
 * logical adapter. Each logical adapter's physical list is sorted as soon as its paths are done,
 * and the flat physical list is sorted after all schematics. The Try methods then answer lookups
 * against these maps.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Adapters
{
    internal class DocumentAdaptersCollection
    {
        /// <summary>
        /// Filled with Add and no ContainsKey check, so two schematics whose paths differ only in
        /// case make construction throw. The name and unique id maps below instead keep the first
        /// entry.
        /// </summary>
        private readonly Dictionary<string, DocumentLogicalAdapter> docsLogicalPathsMap = new (StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyed by file name alone, so schematics in different folders with the same name share
        /// one key, and the first one added keeps it.
        /// </summary>
        private readonly Dictionary<string, DocumentLogicalAdapter> docsLogicalNamesMap = new Dictionary<string, DocumentLogicalAdapter>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, DocumentLogicalAdapter> docsLogicalUniqueIdsMap = new Dictionary<string, DocumentLogicalAdapter>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<HierarchyObjId, DocumentPhysicalAdapter> docsPhysicalMap = new Dictionary<HierarchyObjId, DocumentPhysicalAdapter>();

        /// <summary>
        /// Sorted by schematic Id. Add throws if the same Id arrives twice.
        /// </summary>
        public SortedList<Layer2Id, DocumentLogicalAdapter> DocumentsLogical { get; } = new SortedList<Layer2Id, DocumentLogicalAdapter>();

        public List<DocumentPhysicalAdapter> DocumentsPhysical { get; } = new List<DocumentPhysicalAdapter>();

        public DocumentAdaptersCollection(ProjectData projectData, ProjectHierarchies hierarchies, ProjectAdapter projectOwner)
        {
            CollectDocuments(projectData, hierarchies, projectOwner);
        }

        /// <summary>
        /// The order matters. The logical adapter is made first so each physical adapter can
        /// reference it. Its physical adapters are sorted only after every hierarchy path is added.
        /// The global physical list is sorted once, after all schematics.
        /// </summary>
        private void CollectDocuments(ProjectData projectData, ProjectHierarchies hierarchies, ProjectAdapter projectOwner)
        {
            foreach (var schematic in projectData.Schematics.Values)
            {
                var docLogicalAdapter = CollectDocumentLogical(schematic, projectOwner);

                // If a schematic has no hierarchy paths, its logical adapter is still indexed but
                // holds no physical adapters.
                foreach (var hierarchyPath in hierarchies.GetAllHierarchy(schematic.Id))
                    CollectDocumentPhysical(schematic, hierarchyPath, projectOwner, docLogicalAdapter);

                docLogicalAdapter.SortDocumentPhysicalAdapters();
            }
            DocumentsPhysical.Sort(DocumentPhysicalAdapter.Compare);
        }

        private DocumentLogicalAdapter CollectDocumentLogical(SchematicData schematicData, ProjectAdapter projectOwner)
        {
            // Every call creates a new Layer3Id, so ids are not derived from the schematic.
            var documentLogicalAdapter = new DocumentLogicalAdapter(id: Layer3Id.Create(), projectOwner, schematicData);
            DocumentsLogical.Add(schematicData.Id, documentLogicalAdapter);

            var path = schematicData.GetFilePath();
            docsLogicalPathsMap.Add(path, documentLogicalAdapter);

            // Only the name part of the path is used here, so the lookup by name ignores folders.
            var fileName = PathHelper.GetFileName(path);
            if (!docsLogicalNamesMap.ContainsKey(fileName))
                docsLogicalNamesMap.Add(fileName, documentLogicalAdapter);

            var uniqueId = schematicData.GetUniqueId();
            if (!docsLogicalUniqueIdsMap.ContainsKey(uniqueId))
                docsLogicalUniqueIdsMap.Add(uniqueId, documentLogicalAdapter);

            return documentLogicalAdapter;
        }

        private void CollectDocumentPhysical(SchematicData schematicData, HierarchyPath hierarchyPath, ProjectAdapter projectOwner, DocumentLogicalAdapter documentLogicalAdapter)
        {
            var documentPhysicalAdapter = new DocumentPhysicalAdapter(id: Layer3Id.Create(), projectOwner, schematicData, hierarchyPath, documentLogicalAdapter);

            DocumentsPhysical.Add(documentPhysicalAdapter);
            // The key is the schematic Id plus the hierarchy path. A repeated key makes Add throw.
            docsPhysicalMap.Add(new HierarchyObjId(schematicData.Id, hierarchyPath), documentPhysicalAdapter);
            documentLogicalAdapter.AddDocumentPhysicalAdapter(documentPhysicalAdapter);
        }

        public bool TryGetDocumentLogicalByPath(string docLogicalAdapterPath, out DocumentLogicalAdapter docLogicalAdapter)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key. Here
            // a null path simply reports not found. The name and unique id lookups below follow
            // the same pattern.
            if (docLogicalAdapterPath == null)
            {
                docLogicalAdapter = null;
                return false;
            }

            return docsLogicalPathsMap.TryGetValue(docLogicalAdapterPath, out docLogicalAdapter);
        }

        public bool TryGetDocumentLogicalByName(string docLogicalAdapterName, out DocumentLogicalAdapter docLogicalAdapter)
        {
            if (docLogicalAdapterName == null)
            {
                docLogicalAdapter = null;
                return false;
            }

            return docsLogicalNamesMap.TryGetValue(docLogicalAdapterName, out docLogicalAdapter);
        }

        public bool TryGetDocumentLogicalByUniqueId(string docLogicalAdapterUniqueId, out DocumentLogicalAdapter docLogicalAdapter)
        {
            if (docLogicalAdapterUniqueId == null)
            {
                docLogicalAdapter = null;
                return false;
            }

            return docsLogicalUniqueIdsMap.TryGetValue(docLogicalAdapterUniqueId, out docLogicalAdapter);
        }

        public bool TryGetDocumentPhysical(HierarchyObjId docPhysicalHId, out DocumentPhysicalAdapter docPhysicalAdapter)
        {
            return docsPhysicalMap.TryGetValue(docPhysicalHId, out docPhysicalAdapter);
        }
    }
}
