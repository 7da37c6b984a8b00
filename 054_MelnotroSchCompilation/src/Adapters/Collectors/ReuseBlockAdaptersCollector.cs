/*
 * Builds one container of reuse-block adapters for the whole design by walking every physical
 * document adapter and turning each non-dissolved reuse block in its schematic into an adapter.
 * For each block, the part infos are resolved to parts through the document's hierarchy path, and
 * each owning component becomes at most one reuse component adapter. The flattened document
 * adapter given to the constructor is passed to every adapter and to the container.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
	public class ReuseBlockAdaptersCollector
	{
		private readonly DocumentFlattenedAdapter documentFlattenedAdapter;

		private readonly IReadOnlyList<DocumentPhysicalAdapter> documentPhysicalAdapters;

		public ReuseBlockAdaptersCollector(DocumentFlattenedAdapter documentFlattenedAdapter, IReadOnlyList<DocumentPhysicalAdapter> documentPhysicalAdapters)
		{
			this.documentFlattenedAdapter = documentFlattenedAdapter;
			this.documentPhysicalAdapters = documentPhysicalAdapters;
		}

		public ReuseBlockAdaptersContainer CollectReuseBlockAdapters()
		{
			var reuseBlockAdapters = new List<ReuseBlockAdapter>();
			foreach (DocumentPhysicalAdapter documentPhysicalAdapter in documentPhysicalAdapters)
			{
				CollectReuseBlockAdaptersFromDocumentPhysicalAdapter(documentPhysicalAdapter, reuseBlockAdapters);
			}

			// Blocks from all documents are sorted together after collection, so the container's
			// order comes from ReuseBlockAdapter.Compare and not from the order of the documents.
			reuseBlockAdapters.Sort(ReuseBlockAdapter.Compare);
			return new ReuseBlockAdaptersContainer(Layer3Id.Create(), reuseBlockAdapters, documentFlattenedAdapter);
		}

		private void CollectReuseBlockAdaptersFromDocumentPhysicalAdapter(DocumentPhysicalAdapter documentPhysicalAdapter, List<ReuseBlockAdapter> reuseBlockAdapters)
		{
			IReadOnlyList<Core.Design.ReuseBlockInfo> reuseBlockInfosRO = documentPhysicalAdapter.Schematic.ReuseBlocksInfosContainer.Infos;
			if (reuseBlockInfosRO.Count == 0)
			{
				return;
			}

			// The block ids of this document are prefixed with this unique-id path and a
			// backslash.
			string documentUniqueId = documentPhysicalAdapter.HierarchyPath.GetUniqueIdsPathString(documentPhysicalAdapter.DM_DocumentID());
			// Dissolved blocks are skipped entirely and get no adapter.
			IEnumerable<Core.Design.ReuseBlockInfo> reuseBlocksInfos = reuseBlockInfosRO.Where(reuseBlockInfo => !reuseBlockInfo.IsDissolved);
			foreach (Core.Design.ReuseBlockInfo reuseBlockInfo in reuseBlocksInfos)
			{
				string id = documentUniqueId + @"\" + reuseBlockInfo.Id;
				
				// The list keeps the order in which components are found, and the map gives lookup
				// by component unique id.
				CollectReuseComponentAdapters(reuseBlockInfo.PartsInfos, documentPhysicalAdapter, out List<ReuseComponentAdapter> reuseComponentAdapters, out Dictionary<string, ReuseComponentAdapter> reuseComponentAdaptersMap);
				var reuseBlockAdapter = new ReuseBlockAdapter(Layer3Id.Create(), id, reuseBlockInfo, reuseComponentAdapters, reuseComponentAdaptersMap, documentFlattenedAdapter);
				reuseBlockAdapters.Add(reuseBlockAdapter);
			}
		}

		private void CollectReuseComponentAdapters(IReadOnlyList<Core.Design.ReuseBlockPartInfo> reuseBlockPartsInfos, DocumentPhysicalAdapter documentPhysicalAdapter, out List<ReuseComponentAdapter> reuseComponentAdapters, out Dictionary<string, ReuseComponentAdapter> reuseComponentAdaptersMap)
		{
			reuseComponentAdapters = new List<ReuseComponentAdapter>();
			reuseComponentAdaptersMap = new Dictionary<string, ReuseComponentAdapter>();
			
			// Do not try to load anything from Physical Doc Adapter (IPhysicalAdapterReadOnly) while loading HierarchyInfo. It will recursively ask for information, that is not ready yet.
			
			// Reuse block may not contain components.
			if (reuseBlockPartsInfos.Count == 0) 
			{ 
				return;
			}

			// Get loaded information
			HierarchyPath hierarchyPath = documentPhysicalAdapter.HierarchyPath;
			
			foreach (Core.Design.ReuseBlockPartInfo reuseBlockPartInfo in reuseBlockPartsInfos)
			{
				string reuseBlockPartId = reuseBlockPartInfo.UniqueId;

				// The stored part id is qualified with the document's hierarchy path before
				// lookup, because the document indexes parts by that full path.
				string partUniqueId = hierarchyPath.GetUniqueIdsPathString(reuseBlockPartId);
				if (!documentPhysicalAdapter.TryGetPartByUniqueId(partUniqueId, out IDDMPart part))
				{
					// Unfortunately this may happen because of wrong (and unreproducible) information stored in hierarchyInfos.
					continue;
				}

				// Only a PartAdapter can give its owning component, so any other part type is
				// ignored.
				if (!(part is PartAdapter partAdapter))
				{
					continue;
				}

				ComponentAdapter owner = partAdapter.GetOwnerComponent();
				// A null unique id is mapped to an empty string so that it can still be used as a
				// dictionary key.
				string uniqueId = owner.DM_UniqueId() ?? string.Empty;
				// A component with several parts in the block is met once per part; the map check
				// keeps only the first, and the part id must equal the owner's unique id name.
				if (!reuseComponentAdaptersMap.ContainsKey(uniqueId) && reuseBlockPartId.Equals(owner.DM_UniqueIdName()))
				{
					var reuseComponentAdapter = new ReuseComponentAdapter(Layer3Id.Create(), owner, reuseBlockPartInfo.UniqueIdInReuseBlock, documentFlattenedAdapter);
					reuseComponentAdapters.Add(reuseComponentAdapter);
					reuseComponentAdaptersMap.Add(uniqueId, reuseComponentAdapter);
				}
			}
		}
	}
}
