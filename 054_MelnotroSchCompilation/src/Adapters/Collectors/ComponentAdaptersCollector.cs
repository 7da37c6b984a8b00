/*
 * Builds component, part and pin adapters from part info and keeps them in lists that the getters
 * hand out directly, so reading before collecting gives empty results. The logical path turns each
 * group of part infos into a PartAdapter per sub-part, registers each with its owner document
 * through documentsProvider and wraps the sub-parts in a ComponentAdapter. It then sorts
 * everything and assigns channel offsets. The physical path runs only when the owner document is a
 * DocumentPhysicalAdapter and reuses existing sub-part adapters that lie on one schematic and
 * hierarchy path. Both paths gather pins from the sub-parts, sort them and merge pins that share a
 * designator.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Autofac;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public partial class ComponentAdaptersCollector : BaseAdaptersCollector
    {
        private readonly DocumentBaseAdapter ownerDocument;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;

        /// <summary>
        /// Filled by both collection paths, and never cleared between calls.
        /// </summary>
        private readonly List<ComponentAdapter> componentAdapters = new List<ComponentAdapter>();
        private readonly List<PartAdapter> partAdapters = new List<PartAdapter>();
        /// <summary>
        /// Keyed by pin id; when two pins share an id, the first adapter built is kept here, though
        /// every adapter is still added to its own part.
        /// </summary>
        private readonly Dictionary<Layer3Id, NetItemPinAdapter> pinAdapters =
            new Dictionary<Layer3Id, NetItemPinAdapter>();

        public ComponentAdaptersCollector(IProjectAdapter projectAdapter, CompiledData compiledData,
            DocumentBaseAdapter ownerDocument, Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider) :
            base(projectAdapter, compiledData)
        {
            this.ownerDocument = ownerDocument;
            this.documentsProvider = documentsProvider;
        }

        public IReadOnlyList<ComponentAdapter> GetComponentAdapters()
        {
            return componentAdapters;
        }

        public IReadOnlyDictionary<Layer3Id, ComponentAdapter> GetComponentAdaptersMap()
        {
            // Builds a new dictionary on each call; ToDictionary throws if two components share an
            // Id.
            return componentAdapters.ToDictionary(adapter => adapter.Id, adapter => adapter);
        }

        public IReadOnlyList<PartAdapter> GetPartAdapters()
        {
            return partAdapters;
        }

        public IReadOnlyDictionary<Layer3Id, NetItemPinAdapter> GetPinAdapters()
        {
            return pinAdapters;
        }

        /// <summary>
        /// Physical path: reuses the sub-part adapters of already-built components, keeping only
        /// those on the given schematic and hierarchy path.
        /// </summary>
        public void CollectComponentAdapters(IEnumerable<ComponentAdapter> components, Layer2Id schematicId,
            HierarchyPath hierarchyPath)
        {
            // For any other owner document type the call does nothing.
            if (ownerDocument is DocumentPhysicalAdapter ownerPhysicalDocument)
            {
                // The provider ignores its arguments, so the component and its pins always resolve
                // to this physical document.
                DocumentAdapter OwnerDocumentProvider(Layer2Id schId, HierarchyPath hierPath) => ownerPhysicalDocument;

                foreach (var component in components)
                {
                    var subParts = new List<PartAdapter>();
                    foreach (var subPart in component.SubParts)
                    {
                        var partInfo = subPart.PartInfo;
                        if (schematicId.Equals(partInfo.Part.GetSchematicId())
                            && partInfo.HierarchyPath.Equals(hierarchyPath))
                        {
                            subParts.Add(subPart);
                        }
                    }

                    // Runs even when no sub-part matched; for a multi-part it returns a fresh info
                    // holding only the filtered sub-parts.
                    var newPartInfo = GetOrCreatePartInfo(component.PartInfo, subParts);
                    // Components with no sub-part on this sheet are dropped.
                    if (subParts.Count > 0)
                    {
                        var componentAdapter = new ComponentAdapter(newPartInfo.Id, newPartInfo, OwnerDocumentProvider,
                            CollectPinsFromSubParts(subParts, OwnerDocumentProvider), subParts, component.DM_UniqueId(),
                            TopSchematicNameProvider, ownerPhysicalDocument);

                        componentAdapters.Add(componentAdapter);
                    }
                }

                componentAdapters.Sort(PartAdapter.Compare);
            }
        }

        /// <summary>
        /// For a MultiPartInfo, builds a copy with a new Id and a copied designator, holding only
        /// the given sub-parts. Any other info is returned unchanged.
        /// </summary>
        private IPartInfo GetOrCreatePartInfo(IPartInfo partInfo, List<PartAdapter> subParts)
        {
            if (partInfo is MultiPartInfo multiPartInfo)
            {
                var newMultiPartInfo = new MultiPartInfo(Layer3Id.Create(),
                    new PartFullDesignatorInfo(multiPartInfo.FullDesignatorInfo));
                subParts.ForEach(subPart => newMultiPartInfo.AddSubPart(subPart.PartInfo as PartInfo));
                return newMultiPartInfo;
            }
            return partInfo;
        }

        /// <summary>
        /// Logical path. One owner-document cache is shared by all groups, so the provider is
        /// queried once per schematic and hierarchy pair. The same cache then lists which documents
        /// need their parts sorted.
        /// </summary>
        public void CollectComponentAdapters(IEnumerable<List<IPartInfo>> parts)
        {
            var partsOwnerDocuments = new Dictionary<HierarchyObjId, DocumentAdapter>();
            foreach (var modelsGroup in parts)
            {
                foreach (var componentAdapter in CollectComponentAdapters(modelsGroup, partsOwnerDocuments))
                {
                    componentAdapters.Add(componentAdapter);
                }
            }

            SortCollections(partsOwnerDocuments);
        }

        /// <summary>
        /// Iterator: parts, pins and document registrations are created only as the caller
        /// enumerates, so the caller must enumerate fully.
        /// </summary>
        private IEnumerable<ComponentAdapter> CollectComponentAdapters(List<IPartInfo> parts,
            Dictionary<HierarchyObjId, DocumentAdapter> partsOwnerDocuments)
        {
            foreach (var part in parts)
            {
                var subParts = new List<PartAdapter>();
                var subPartsInfo = part.GetSubParts();
                foreach (var subPart in subPartsInfo)
                {
                    // Alternate parts without a component definition get no adapter at all.
                    if (subPart is AlternatePartInfo { HasComponentDefinition: false })
                    {
                        continue;
                    }

                    var partAdapter = Build(subPart);
                    subParts.Add(partAdapter);
                    partAdapters.Add(partAdapter);

                    var hierarchyObjId = new HierarchyObjId(subPart.Part.GetSchematicId(), subPart.HierarchyPath);
                    // The provider's result is cached even when it is null, but a null result
                    // stops the build with an exception just below.
                    if (!partsOwnerDocuments.TryGetValue(hierarchyObjId, out var ownerDocument))
                    {
                        partsOwnerDocuments.Add(hierarchyObjId,
                            ownerDocument = documentsProvider(subPart.Part.GetSchematicId(), subPart.HierarchyPath));
                    }

                    if (ownerDocument == null)
                    {
                        throw new ArgumentException(
                            $"DocumentAdapter with ID = {subPart.Part.GetSchematicId()} in Path = {subPart.HierarchyPath} doesn't exist in ProjectAdapter.");
                    }

                    ownerDocument.AddPartAdapter(partAdapter);
                }

                // A part whose sub-parts were all skipped yields no component.
                if (subParts.Count > 0)
                {
                    // The document lambda looks up the first sub-part's document each time it
                    // runs. The ownerDocument argument, outside the sub-part loop, is the
                    // collector's field and not the per-sub-part local.
                    var componentAdapter = new ComponentAdapter(part.Id, part,
                        (_, _) => GetOwnerDocument(subParts[0]),
                        CollectPinsFromSubParts(subParts), subParts, string.Empty, TopSchematicNameProvider,
                        ownerDocument);

                    // Gives each sub-part a link back to the component that now owns it.
                    subParts.ForEach(subPart => subPart.SetOwnerComponent(componentAdapter));

                    yield return componentAdapter;
                }
            }
        }

        /// <summary>
        /// The order matters: components are first sorted by PartAdapter.Compare, and channel
        /// offsets are handed out in that order. Only afterwards are they re-sorted with alternate
        /// parts in inverted order.
        /// </summary>
        private void SortCollections(Dictionary<HierarchyObjId, DocumentAdapter> partsOwnerDocuments)
        {
            partAdapters.Sort(PartAdapter.Compare);
            foreach (var documentAdapter in partsOwnerDocuments.Values)
            {
                documentAdapter.SortPartAdapters();
            }

            componentAdapters.Sort(PartAdapter.Compare);

            SetupChannelOffset(componentAdapters);

            componentAdapters.Sort(PartAdapter.CompareWithAlternatePartsInInvertedOrder);
        }

        private string TopSchematicNameProvider(IPartInfo info)
        {
            // If the hierarchy path has no top id, the part's own schematic name is used.
            // Otherwise the name comes from the schematic of the core object at the top id.
            var topSchematicId = info.HierarchyPath.GetTopId();
            var projectData = ProjectAdapter.ProjectData;
            return topSchematicId.Equals(Layer2Id.Empty) ?
                info.Part.GetSchematic(ProjectAdapter.Schematics).GetName() :
                projectData.GetCoreObject(topSchematicId).GetSchematic(ProjectAdapter.Schematics).GetName();
        }

        /// <summary>
        /// Not cached here; each call asks documentsProvider again.
        /// </summary>
        private DocumentAdapter GetOwnerDocument(PartAdapter partAdapter)
        {
            return documentsProvider(partAdapter.PartInfo.Part.GetSchematicId(), partAdapter.PartInfo.HierarchyPath);
        }

        /// <summary>
        /// Sub-parts are grouped by owner document id, and a null document falls under
        /// Layer3Id.Empty. Each group gets the number of earlier components that already had
        /// sub-parts in that document. For example, component A with sub-parts in D1, D1 and D2
        /// gives all of them 0. A later component B with a sub-part in D1 then gets 1.
        /// </summary>
        private void SetupChannelOffset(List<ComponentAdapter> componentAdapters)
        {
            var previousOffsets = new Dictionary<Layer3Id, int>();
            foreach (var component in componentAdapters)
            {
                var channelOffsetsToSubParts = new Dictionary<Layer3Id, List<PartAdapter>>();
                foreach (var subPart in component.SubParts)
                {
                    var owner = GetOwnerDocument(subPart)?.Id ?? Layer3Id.Empty;
                    if (!channelOffsetsToSubParts.TryGetValue(owner, out var channelOffsetPartList))
                    {
                        channelOffsetPartList = new List<PartAdapter>();
                        channelOffsetsToSubParts.Add(owner, channelOffsetPartList);
                    }

                    channelOffsetPartList.Add(subPart);
                }

                foreach (var channelOffsetEntry in channelOffsetsToSubParts)
                {
                    var ownerId = channelOffsetEntry.Key;
                    var subPartsInChannel = channelOffsetEntry.Value;
                    if (!previousOffsets.TryGetValue(ownerId, out var prevOffset))
                    {
                        prevOffset = 0;
                        previousOffsets.Add(ownerId, prevOffset);
                    }

                    foreach (var subPart in subPartsInChannel)
                    {
                        subPart.SetChannelOffset(prevOffset);
                    }

                    var nextOffset = prevOffset + 1;
                    previousOffsets[ownerId] = nextOffset;
                }
            }
        }

        private PartAdapter Build(PartInfo part)
        {
            PartAdapter partAdapter;
            // Alternate parts get their own adapter type; every other part gets a plain
            // PartAdapter.
            if (part is AlternatePartInfo alternatePartInfo)
            {
                partAdapter = new AlternatePartAdapter(alternatePartInfo.Id, alternatePartInfo, documentsProvider);
            }
            else
            {
                partAdapter = new PartAdapter(part.Id, part, documentsProvider);
            }

            foreach (var pin in part.GetPins())
            {
                var pinAdapter = new NetItemPinAdapter(pin.Id, pin.HierarchyPath, pin, documentsProvider,
                    NetItemsIdsProvider.GetIdWithMultiChannelPart, partAdapter, pin.Value.SchData.GetElectrical());
                if (!pinAdapters.ContainsKey(pin.Id))
                {
                    pinAdapters.Add(pin.Id, pinAdapter);
                }

                partAdapter.AddPin(pinAdapter);

                // Each pin's location is checked against blankets as the pin is built.
                CheckIfIsPartOfBlankets(pinAdapter, pin.Value.Location);
            }

            // Pins are sorted once per part after all of them are added.
            partAdapter.Pins.Sort(NetItemPinAdapter.Compare);

            return partAdapter;
        }

        /// <summary>
        /// Callers pass only non-empty lists, since First() would throw on an empty one.
        /// includedParts records each sub-part's CurrentPartId. When the part has more parts than
        /// there are sub-parts, the last sub-part is passed to AddUnusedPins with that set to add
        /// pins for the missing parts.
        /// </summary>
        private List<NetItemPinAdapter> CollectPinsFromSubParts(List<PartAdapter> subParts,
            Func<Layer2Id, HierarchyPath, DocumentAdapter>? ownerDocumentProvider = null)
        {
            var pins = new List<NetItemPinAdapter>();
            var includedParts = new HashSet<int>();
            foreach (var subPart in subParts)
            {
                pins.AddRange(subPart.Pins);
                includedParts.Add(subPart.PartInfo.Part.CurrentPartId);
            }

            if (subParts.First().PartInfo.Part.GetPartsCount() > subParts.Count)
            {
                AddUnusedPins(subParts.Last(), includedParts, pins, ownerDocumentProvider);
            }

            pins.Sort(NetItemPinAdapter.Compare);
            // Merging depends on the sort just above, since only neighbouring pins are compared.
            MergeCommonPins(pins);

            return pins;
        }

        /// <summary>
        /// For each pin not already marked duplicate, it scans the following pins while their DM_Id
        /// compares equal. A follower is removed if it shares the global signal id or the local
        /// signal id. Two null signals compare equal through ?., so they also count as shared. For
        /// example, in [1a, 1b, 2], where 1a and 1b share id 1 and a global signal, index 1 is
        /// removed. Marked pins are not used as anchors.
        /// </summary>
        private void MergeCommonPins(List<NetItemPinAdapter> pins)
        {
            List<int>? pinsToRemove = null;

            void AddPinToRemove(int pinIdx)
            {
                pinsToRemove ??= new List<int>();
                pinsToRemove.Add(pinIdx);
            }

            for (int i = 0; i < pins.Count - 1; i++)
            {
                var pin = pins[i];
                if (!pin.IsDuplicate)
                {
                    var j = i + 1;
                    var otherPin = pins[j];
                    while (AlphaNumericComparatorFast.Instance.Compare(pin.DM_Id(), otherPin.DM_Id()) == 0)
                    {
                        if (pin.Info.GlobalSignal?.Id == otherPin.Info.GlobalSignal?.Id ||
                            pin.Info.LocalSignal?.Id == otherPin.Info.LocalSignal?.Id)
                        {
                            AddPinToRemove(j);
                            otherPin.IsDuplicate = true;
                        }

                        j++;
                        if (j == pins.Count)
                        {
                            break;
                        }

                        otherPin = pins[j];
                    }
                }
            }

            if (pinsToRemove != null)
            {
                // Indices can repeat, so Distinct is applied. Removing them from highest to lowest
                // keeps the remaining indices valid.
                foreach (var pinIdx in pinsToRemove.Distinct().OrderByDescending(pinIdx => pinIdx))
                {
                    pins.RemoveAt(pinIdx);
                }
            }
        }
    }
}
