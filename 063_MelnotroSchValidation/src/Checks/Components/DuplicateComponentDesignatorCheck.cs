/*
 * Finds components that share a physical designator across the project and reports each clash
 * once. Visit sorts every non-alternate part into four case-insensitive designator maps: plain
 * parts, sub-parts of multi-part components, multi-part components, and a mix map holding both
 * kinds by component designator. Finish reports designators shared by a plain part and a
 * multi-part component first and remembers those keys. The later per-kind passes skip those keys,
 * so such a designator is not reported again. Multi-part components that share a designator are
 * reported only when NeedsSeparateViolation finds slot usage that their attribute differences do
 * not cover.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class DuplicateComponentDesignatorCheck : ProjectViolationCheck
    {
        /// <summary>
        /// Maps each designator to the plain (not multi-part) parts using it; keys ignore case, so
        /// "r1" and "R1" are the same designator.
        /// </summary>
        private readonly Dictionary<string, List<IPartInfo>> partsMap =
            new Dictionary<string, List<IPartInfo>>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keyed by each sub-part's part physical designator rather than the component one, so
        /// clashes between single slots of multi-part components are caught.
        /// </summary>
        private readonly Dictionary<string, List<IPartInfo>> partsOfMultiMap =
            new Dictionary<string, List<IPartInfo>>(System.StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, List<IPartInfo>> componentsMap =
            new Dictionary<string, List<IPartInfo>>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Holds plain parts and multi-part components together under their component designator;
        /// it is used only to spot designators claimed by both kinds.
        /// </summary>
        private readonly Dictionary<string, List<IPartInfo>> partComponentMixMap =
            new Dictionary<string, List<IPartInfo>>(System.StringComparer.OrdinalIgnoreCase);

        public DuplicateComponentDesignatorCheck() : base(TErrorKind.eErrDuplicateComponentDesignator)
        {
        }

        public override void Visit(IPartInfo partInfo)
        {
            // Alternate parts go into no map, so they never take part in a duplicate.
            if (partInfo.IsAlternatePart)
            {
                return;
            }

            if (partInfo is MultiPartInfo multiPartInfo)
            {
                foreach (var subPartInfo in multiPartInfo.GetSubParts())
                {
                    Check(partsOfMultiMap, subPartInfo.FullDesignatorInfo.PartPhysicalDesignator, subPartInfo);
                }

                Check(componentsMap, multiPartInfo.FullDesignatorInfo.ComponentPhysicalDesignator, multiPartInfo);
                Check(partComponentMixMap, partInfo.FullDesignatorInfo.ComponentPhysicalDesignator, partInfo);
                return;
            }

            Check(partsMap, partInfo.FullDesignatorInfo.ComponentPhysicalDesignator, partInfo);
            Check(partComponentMixMap, partInfo.FullDesignatorInfo.ComponentPhysicalDesignator, partInfo);
        }

        private static void Check(IDictionary<string, List<IPartInfo>> map, string designator, IPartInfo partInfo)
        {
            // Appends to the existing list or starts a new one; a list of two or more at Finish
            // means a duplicate.
            if (map.TryGetValue(designator, out var partInfos))
            {
                partInfos.Add(partInfo);
            }
            else
            {
                map.Add(designator, new List<IPartInfo> {partInfo});
            }
        }

        public override void Finish()
        {
            var mixTypeDuplicates = new HashSet<string>();
            foreach (var partComponentMixEntry in partComponentMixMap)
            {
                // A mix needs at least one plain part and one multi-part component; two plain
                // parts alone fall through to the partsMap pass.
                if (partComponentMixEntry.Value.Count > 1 && ContainsMixTypes(partComponentMixEntry.Value))
                {
                    CreateViolation(partComponentMixEntry);
                    mixTypeDuplicates.Add(partComponentMixEntry.Key);
                }
            }

            foreach (var partsEntry in partsMap)
            {
                if (partsEntry.Value.Count > 1 && !mixTypeDuplicates.Contains(partsEntry.Key))
                {
                    CreateViolation(partsEntry);
                }
            }

            foreach (var partsEntry in partsOfMultiMap)
            {
                if (partsEntry.Value.Count > 1 && !mixTypeDuplicates.Contains(partsEntry.Key))
                {
                    CreateViolation(partsEntry);
                }
            }

            foreach (var partsEntry in componentsMap)
            {
                if (partsEntry.Value.Count > 1 && !mixTypeDuplicates.Contains(partsEntry.Key))
                {
                    // The cast holds because Visit adds only MultiPartInfo instances to
                    // componentsMap.
                    var componentsList = partsEntry.Value.Cast<MultiPartInfo>().ToList();
                    if (NeedsSeparateViolation(componentsList))
                    {
                        CreateViolation(partsEntry);
                    }
                }
            }
        }

        private static bool NeedsSeparateViolation(IReadOnlyList<MultiPartInfo> componentsList)
        {
            // First pass: if every neighbouring pair has corresponding attributes, the components
            // are treated as matching and no separate violation is raised.
            bool allMultipartsAreEquals = true;
            for (int i = 0; i < componentsList.Count - 1; i++)
            {
                if (!componentsList[i].HasCorrespondingAttributes(componentsList[i + 1]))
                {
                    allMultipartsAreEquals = false;
                    break;
                }
            }

            if (!allMultipartsAreEquals)
            {
                // Second pass: each component's used slots lose the slots of every other component
                // whose attributes differ, and any slot left over means true. Example: A uses
                // {1,2} and a differing B uses {1}; A keeps {2}, so the result is true. If B used
                // {1,2}, neither A nor B keeps a slot, so the result is false.
                foreach (var componentInfo in componentsList)
                {
                    var unRetainedSlots = new HashSet<int>(componentInfo.GetUsedSlots());
                    foreach (var otherComponentInfo in componentsList)
                    {
                        // Comparing by Id skips the component itself.
                        if (componentInfo.Id == otherComponentInfo.Id)
                        {
                            continue;
                        }

                        if (!componentInfo.HasCorrespondingAttributes(otherComponentInfo))
                        {
                            foreach (var usedPart in otherComponentInfo.GetUsedSlots())
                            {
                                unRetainedSlots.Remove(usedPart);
                            }
                        }
                    }

                    if (unRetainedSlots.Count != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void CreateViolation(KeyValuePair<string, List<IPartInfo>> partsEntry)
        {
            // The sub-parts of every entry are flattened into the set of parts to highlight.
            var duplicates = partsEntry.Value.SelectMany(multiPart => multiPart.GetSubParts()).Select(info => info.Part);
            var duplicateComponentDesignator =
                new DuplicateComponentDesignator(TErrorKind.eErrDuplicateComponentDesignator,
                    partsEntry.Key, partsEntry.Value);
            AddViolation(duplicateComponentDesignator, GetNoErcInfoAll(duplicates));
        }

        private bool ContainsMixTypes(List<IPartInfo> partInfos)
        {
            var hasPart = false;
            var hasMultiPart = false;
            // Types other than PartInfo and MultiPartInfo set neither flag, so they cannot make
            // the list mixed.
            foreach (var partInfo in partInfos)
            {
                if (partInfo is PartInfo)
                {
                    hasPart = true;
                }
                else if (partInfo is MultiPartInfo)
                {
                    hasMultiPart = true;
                }
            }

            return hasPart && hasMultiPart;
        }
    }
}
