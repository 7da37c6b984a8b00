/*
 * Tracks the project variants that apply to one schematic document, so a painter can switch the
 * sheet between them and ask whether a component keeps its default, unvaried form in the current
 * one. InitForMultiVariants fills two lookups keyed by the last segment of a component's unique
 * id. One holds the variant indices that vary the component; the other, for flattened projects,
 * holds the physical paths on which that variation applies. It then builds one DocumentVariation
 * per physical document and variant, after a no-variant entry at index 0. SetVariation and
 * ResetVariation switch the project variant and the sheet display, and the query methods read the
 * current index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Edp.Classes;

namespace Melnotro.Sch.Painter
{
    public class ProjectContext : IProjectContext
    {
        /// <summary>
        /// Index into documentVariations, where 0 is the no-variant entry that Clear adds.
        /// </summary>
        private int variationIndex;
        private RT_Workspace.IProject project;
        private SCHInterfaces.ISchDocument document;

        /// <summary>
        /// True only when the project is flattened and the document has more than one physical
        /// copy; it decides whether Id or VariantId identifies a variation everywhere.
        /// </summary>
        private bool checkChannelVariations;
        private readonly List<DocumentVariation> documentVariations;
        /// <summary>
        /// Maps a component id to the project variant indices that vary it. Keys compare without
        /// case, so ids differing only in case share one set.
        /// </summary>
        private readonly Dictionary<string, HashSet<int>> componentVariations;
        /// <summary>
        /// Maps a component id to the physical paths on which its variation applies, where a null
        /// entry means every path. This is filled only for flattened projects.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> componentChannelVariations;

        public bool IsNoVariant => variationIndex == 0;

        public int VariationCount => documentVariations.Count;

        /// <summary>
        /// This must make the same choice as GetDefaultVariationsId so the two ids can be compared
        /// in IsDefaultVariation. It needs InitForMultiVariants to have run first, because the
        /// constructor leaves the list empty and index 0 would then be out of range.
        /// </summary>
        public string CurrentVariationId => checkChannelVariations ? CurrentVariation.Id : CurrentVariation.VariantId;

        private DocumentVariation CurrentVariation => documentVariations[variationIndex];

        private class DocumentVariation
        {
            public string Id { get; }
            public int Variant { get; }
            public string VariantId { get;  }
            public string PhysicalName { get; }
            public string SafeName { get; }
            public HashSet<string> ComponentVariations { get; }

            public DocumentVariation(int variant, string variantId, string physicalName, string safeName)
            {
                // The safe name is appended so the same variant on different physical copies gets
                // distinct ids: variant id "V1" with safe name "S2" gives "V1S2".
                this.Id = variantId + safeName;
                this.Variant = variant;
                this.VariantId = variantId;
                this.PhysicalName = physicalName;
                this.SafeName = safeName;
                ComponentVariations = new HashSet<string>();
            }
        }


        public ProjectContext()
        {
            project = null;
            document = null;
            this.variationIndex = 0;
            checkChannelVariations = false;

            documentVariations = new List<DocumentVariation>();
            componentVariations = new Dictionary<string, HashSet<int>>(StringComparer.OrdinalIgnoreCase);
            componentChannelVariations = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        }


        public bool InitForMultiVariants(SCHInterfaces.ISchDocument document)
        {
            // Clear runs before the early returns, so even a call that returns false leaves the
            // list holding just the no-variant entry.
            Clear();

            project = EDP.GlobalVars.EDPWorkspace.DM_GetCurrentProject();
            if (project == null || project?.DM_ProjectVariantCount() == 0)
                return false;

            // A flattened project document selects channel mode, where variations are tracked per
            // physical path as well as per variant.
            var isFlattened = project?.DM_DocumentFlattened() != null;
            FillProjectVariations(isFlattened);

            this.document = document;
            this.checkChannelVariations = FillDocumentVariations(isFlattened);

            return true;
        }

        public void SetVariation(int index)
        {
            // Out-of-range indices and the current index are ignored, so repeated calls do not
            // redraw the sheet.
            if (index < 0 || index >= documentVariations.Count || index == variationIndex)
                return;
            var variation = documentVariations[index];

            // For index 0, Variant is -1, which SetVariant turns into clearing the project
            // variant, and the null physical name makes SetPhysicalName show the logical sheet.
            SetVariant(variation.Variant);
            SetPhysicalName(variation.PhysicalName);

            variationIndex = index;
        }

        public void ResetVariation()
        {
            // Unlike SetVariation(0), this clears the variant and redraws even when index 0 is
            // already current.
            variationIndex = 0;

            project?.DM_SetCurrentProjectVariantSilent((RT_Workspace.IProjectVariant)null);
            document?.UpdateDisplayForLogicalSheet();
        }

        private void Clear()
        {
            this.project = null;
            this.document = null;
            this.variationIndex = 0;

            this.documentVariations.Clear();
            this.componentVariations.Clear();
            this.componentChannelVariations.Clear();

            this.documentVariations.Add(new DocumentVariation(-1, "No_Variant_Unique_Id", null, null));
        }

        private void SetVariant(int variantIndex)
        {
            // Any index outside the project's variants, including the -1 of the no-variant entry,
            // clears the current variant.
            if (project == null || variantIndex < 0 || variantIndex >= project.DM_ProjectVariantCount())
            {
                project?.DM_SetCurrentProjectVariantSilent((RT_Workspace.IProjectVariant)null);
                return;
            }

            var variant = project.DM_ProjectVariants(variantIndex);
            project.DM_SetCurrentProjectVariantSilent(variant);
        }

        private void SetPhysicalName(string physicalName)
        {
            if (document == null)
                return;
            
            // A null or empty name means the logical sheet rather than one physical copy of it.
            if (string.IsNullOrEmpty(physicalName))
            {
                document.UpdateDisplayForLogicalSheet();
            }
            else
            {
                document.UpdateDisplayForChangedPhysicalSheet(physicalName);
            }
        }

        public bool HasVariants(string uniqueId)
        {
            string schId = GetSchId(uniqueId);
            return componentVariations.ContainsKey(schId);
        }

        public string GetDefaultVariations(string uniqueId)
        {
            var defaultVariationsId = GetDefaultVariationsId(uniqueId);

            return string.Join(" ", defaultVariationsId);
        }

        private string[] GetDefaultVariationsId(string uniqueId)
        {
            string schId = GetSchId(uniqueId);

            // A component varied in no variant is default everywhere, so it gets only the
            // no-variant id.
            if (!componentVariations.TryGetValue(schId, out var variations))
                return new[] { "No_Variant_Unique_Id" };

            // Otherwise, every entry that does not vary the component counts. The no-variant entry
            // has an empty set, and its null safe name adds nothing to its id, so
            // No_Variant_Unique_Id is always included.
            return documentVariations
                    .Where(v => !v.ComponentVariations.Contains(schId))
                    .Select(v => checkChannelVariations ? v.Id : v.VariantId)
                    .ToArray();

        }

        public bool IsDefaultVariation(string uniqueId)
        {
            // With no id, or with no variant selected, nothing is reported as default.
            if (string.IsNullOrEmpty(uniqueId) || IsNoVariant)
                return false;

            var defaultVariationsId = GetDefaultVariationsId(uniqueId);

            return defaultVariationsId.Contains(CurrentVariationId);
        }

        private void FillProjectVariations(bool checkChannels)
        {
            if (project == null)
                return;

            for (int i = 0; i < project.DM_ProjectVariantCount(); i++)
                FillComponentVariations(project.DM_ProjectVariants(i), i, checkChannels);
        }

        private void FillComponentVariations(RT_Workspace.IProjectVariant variant, int index, bool checkChannels)
        {
            if (checkChannels)
            {
                var variantDocument = project.DM_DocumentFlattened();
                for (int i = 0; i < variantDocument.DM_ComponentCount(); i++)
                {
                    var component = variantDocument.DM_Components(i);
                    if (!FindComponentVariant(variant, component))
                        continue;

                    var componntSchId = GetSchId(component.DM_UniqueId());
                    // A component with at most one sub-part is recorded under its own id together
                    // with its physical path.
                    if (component.DM_SubPartCount() <= 1)
                    {
                        AddVariation(componentVariations, componntSchId, index);
                        AddVariation(componentChannelVariations, componntSchId, component.DM_PhysicalPath());
                    }
                    else
                    {
                        // Each sub-part is recorded under its own id. Only the sub-part sharing
                        // the component's id gets the physical path; the others get null, so they
                        // match every path.
                        for (int j = 0; j < component.DM_SubPartCount(); j++)
                        {
                            if (component.DM_SubParts(j) is { } subComponent)
                            {
                                var subComponntSchId = GetSchId(subComponent.DM_UniqueId());
                                AddVariation(componentVariations, subComponntSchId, index);
                                var physicalPath = subComponntSchId == componntSchId ? component.DM_PhysicalPath() : null;
                                AddVariation(componentChannelVariations, subComponntSchId, physicalPath);
                            }
                        }
                    }
                    
                }
            }
            else
            {
                // Without channels, the ids come straight from the variant's own variation list,
                // with no path data.
                for (int j = 0; j < variant.DM_VariationCount(); j++)
                {
                    var variation = variant.DM_Variations(j);
                    var schId = GetSchId(variation.DM_UniqueId());
                    AddVariation(componentVariations, schId, index);
                }
            }
        }

        private bool FindComponentVariant(RT_Workspace.IProjectVariant variant, RT_Workspace.IComponent component)
        {
            if (variant == null || component == null)
                return false;

            // For inferred objects, the part of the id from just before the '@' onward is removed
            // before the lookup.
            var uniqueId = component.DM_IsInferredObject() ? CopyUniqueIDWithoutVariant(component.DM_UniqueId()) : component.DM_UniqueId();
            var componentVariation = variant.DM_FindComponentVariationByUniqueId(uniqueId);
            // When the id lookup fails and the id path equals the literal "$$$", the lookup is
            // retried through DM_FindComponentVariationByUniqueIdName.
            if (componentVariation == null && "$$$".Equals(component.DM_UniqueIdPath()))
                componentVariation = variant.DM_FindComponentVariationByUniqueIdName(uniqueId);

            return componentVariation != null;
        }

        private string CopyUniqueIDWithoutVariant(string uniqueId)
        {
            int variantIndex = uniqueId.IndexOf('@');
            // An id with no '@', or with '@' as its first character, is returned unchanged.
            if (variantIndex <= 0)
                return uniqueId;
            return uniqueId.Substring(0, variantIndex - 1);
        }

        private void AddVariation<T>(Dictionary<string, HashSet<T>> variations, string key, T value)
        {
            // The set is created the first time a key is used; duplicate values, including
            // repeated nulls, collapse in the HashSet.
            if (!variations.TryGetValue(key, out var values))
            {
                values = new HashSet<T>();
                variations[key] = values;
            }

            values.Add(value);
        }

        private bool FillDocumentVariations(bool checkChannels)
        {
            if (project == null)
                return false;

            var variationCount = project.DM_ProjectVariantCount();
            if (document == null || variationCount == 0)
                return false;

            // Each tuple gives the physical path used for channel matching, then the physical name
            // passed to SetPhysicalName, then the safe name appended to the id.
            List<Tuple<string, string, string>> physicalDocumentNames = 
                project.GetPhysicalDocumentNames(document.GetState_UniqueId());

            foreach (var physicalDocumentName in physicalDocumentNames)
            {
                // Entries are grouped by physical document and then by variant. Two documents and
                // three variants give indices 1 to 6 after the no-variant entry, so VariationCount
                // is 7.
                for (int i = 0; i < variationCount; i++)
                {
                    var documentVariation = new DocumentVariation(i, project.DM_ProjectVariants(i).GetUniqueName(), 
                        physicalDocumentName.Item2, physicalDocumentName.Item3);
                    BuildComponentVariation(documentVariation, physicalDocumentName.Item1, checkChannels);
                    documentVariations.Add(documentVariation);
                }
            }

            // Distinct per-copy ids are needed only when there are several physical copies, so a
            // single physical document falls back to plain variant ids.
            return checkChannels && physicalDocumentNames.Count > 1;
        }

        private void BuildComponentVariation(DocumentVariation variation, string physicalPath, bool checkChannels)
        {
            var schemitics = componentVariations.Where(v => v.Value.Contains(variation.Variant))
                                                .Select(v => v.Key).ToList();
            if (checkChannels)
            {
                // In channel mode, an id must also apply on this entry's path, either directly or
                // through a null entry meaning any path.
                schemitics = schemitics.Where(id => componentChannelVariations.TryGetValue(id, out var channels) &&
                                                     (channels.Contains(null) || channels.Contains(physicalPath))
                                           ).ToList();
            }
            schemitics.ForEach(schId => variation.ComponentVariations.Add(schId));
        }

        private string GetSchId(string uniqueId)
        {
            // Returns the last backslash-separated segment, so "\A\B" gives "B". An empty string,
            // or one made only of backslashes, leaves no segment, and Last then throws
            // InvalidOperationException.
            if (uniqueId == null)
                return null;
            return uniqueId.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries).Last();
        }
    }

}
