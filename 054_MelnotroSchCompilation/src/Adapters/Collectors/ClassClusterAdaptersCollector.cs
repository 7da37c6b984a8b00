using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public class ClassClusterAdaptersCollector
    {
        private readonly DocumentFlattenedAdapter documentFlattened;
        private readonly IReadOnlyList<ComponentClassAdapter> componentClasses;
        private readonly NetClassAdaptersContainer netClassesContainer;

        public ClassClusterAdaptersCollector(DocumentFlattenedAdapter documentFlattened,
            IReadOnlyList<ComponentClassAdapter> componentClasses,
            NetClassAdaptersContainer netClassesContainer)
        {
            this.documentFlattened = documentFlattened;
            this.componentClasses = componentClasses;
            this.netClassesContainer = netClassesContainer;
        }

        public IReadOnlyList<ClassClusterAdapter> CollectClassClusterAdapters()
        {
            IReadOnlyList<ClassClusterAdapter> result = CreateClassClusterAdapters(out Dictionary<Layer3Id,
                ClassClusterAdapter> documentIdToClassCluster);
            
            AddComponentClassAdaptersToClassClusterAdapters(documentIdToClassCluster);
            
            AddNetClassAdaptersToClassClusterAdapters(documentIdToClassCluster);
            
            BuildHierarchyOfClassClusterAdapters(documentIdToClassCluster);

            return result;
        }

        private IReadOnlyList<ClassClusterAdapter> CreateClassClusterAdapters(out Dictionary<Layer3Id, ClassClusterAdapter> documentIdToClassCluster)
        {
            List<ClassClusterAdapter> classClusterAdapters = new List<ClassClusterAdapter>();
            documentIdToClassCluster = new Dictionary<Layer3Id, ClassClusterAdapter>();
            IProjectAdapter projectAdapter = documentFlattened.Project;
            ProjectOptions projectOptions = projectAdapter.ProjectOptions;
            foreach (DocumentPhysicalAdapter documentAdapter in projectAdapter.GetDocumentPhysicalAdapters())
            {
                // Options are looked up by the document's full path. Documents whose options leave
                // GenerateClassCluster off get no cluster.
                if (!projectOptions.DocumentsOptions.GetOrDefault(documentAdapter.DM_FullPath()).GenerateClassCluster)
                {
                    continue;
                }
                string classClusterName = documentAdapter.DM_PhysicalRoomName() + "_StructureClass";
                // Names are compared without regard to case. For example, if two documents share
                // the room name "X", only the first gets "X_StructureClass", and the second gets
                // no cluster, no classes and no place in the hierarchy.
                if (classClusterAdapters.Find(classCluster =>
                    string.Equals(classCluster.Name, classClusterName, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    continue;
                }

                ClassClusterAdapter classClusterAdapter = new ClassClusterAdapter(Layer3Id.Create(), classClusterName, documentAdapter);
                classClusterAdapters.Add(classClusterAdapter);
                documentIdToClassCluster.Add(documentAdapter.Id, classClusterAdapter);
            }
            // The list is sorted after the map is filled. The map is keyed by document id, so the
            // sort does not affect it.
            classClusterAdapters.Sort((classCluster1, classCluster2)
                => AlphaNumericComparatorFast.Instance.Compare(classCluster1.Name, classCluster2.Name));
            return classClusterAdapters;
        }

        private void AddComponentClassAdaptersToClassClusterAdapters(IReadOnlyDictionary<Layer3Id, ClassClusterAdapter> documentIdToClassCluster)
        {
            // Reused for every class and cleared at the end of each pass. It holds each document
            // id once, so a component class is added to a given cluster at most once.
            List<Layer3Id> componentClassDocumentIds = new List<Layer3Id>();
            foreach (ComponentClassAdapter componentClass in componentClasses)
            {
                foreach (ComponentAdapter component in UDMUtils.GetObjectAdapters<ComponentAdapter>(
                    componentClass.MemberCount(), componentClass.GetMemberObject))
                {
                    // Takes the document from each component's first sub-part. First() throws on
                    // an empty sequence, so every member component must have at least one
                    // sub-part.
                    DocumentAdapter documentAdapter = component.SubParts.First().OwnerDocument;
                    if (!componentClassDocumentIds.Contains(documentAdapter.Id))
                    {
                        componentClassDocumentIds.Add(documentAdapter.Id);
                    }
                }
                
                foreach (Layer3Id documentId in componentClassDocumentIds)
                {
                    // Documents with no cluster are skipped.
                    if (documentIdToClassCluster.TryGetValue(documentId, out ClassClusterAdapter classCluster))
                    {
                        classCluster.AddComponentClass(componentClass);
                    }
                }
                componentClassDocumentIds.Clear();
            }
        }
        
        private void AddNetClassAdaptersToClassClusterAdapters(IReadOnlyDictionary<Layer3Id, ClassClusterAdapter> documentIdToClassCluster)
        {
            IReadOnlyDictionary<Layer3Id, Layer3Id> netClassIdToDocumentId = netClassesContainer.AutoGeneratedNetClassIdToDocumentId;
            foreach (NetClassAdapter netClass in netClassesContainer.NetClasses)
            {
                if (netClassIdToDocumentId.TryGetValue(netClass.Id, out Layer3Id documentId) &&
                    documentIdToClassCluster.TryGetValue(documentId, out ClassClusterAdapter classCluster))
                {
                    classCluster.AddNetClass(netClass);
                }
            }
        }
        
        private void BuildHierarchyOfClassClusterAdapters(IReadOnlyDictionary<Layer3Id, ClassClusterAdapter> documentIdToClassCluster)
        {
            foreach (Layer3Id documentId in documentIdToClassCluster.Keys)
            {
                if (!documentIdToClassCluster.TryGetValue(documentId, out ClassClusterAdapter classCluster))
                {
                    continue;
                }
                
                // A cluster is added to the cluster of each parent document that has one. Parents
                // without a cluster are skipped.
                foreach (DocumentPhysicalAdapter parentDocument in classCluster.OwnerDocument.GetParentDocuments())
                {
                    if (documentIdToClassCluster.TryGetValue(parentDocument.Id, out ClassClusterAdapter parentClassCluster))
                    {
                        parentClassCluster.AddClassCluster(classCluster);
                    }
                }
            }
        }
    }
}
