/*
 * Holds one project variant: an id made of unique id and description, an index, a name-to-value
 * parameter table and a set of variations. Every variation goes through AddVariation, which keeps
 * the list and three lookup maps (by unique id, by logical id, by designator) in step, so the
 * query methods read only those maps. A variant is built either from project data or as a copy of
 * another variant with a given variation set, and each variation is rebuilt against this variant's
 * Id.
 */
namespace Melnotro.Sch.Core.Design;

using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Data.Project;

using RT_Workspace;

public class ProjectVariant
{
    #region Constructors

    /// <summary>
    /// Null or whitespace-only inputs become empty strings, so ProjectVariantId, which rejects
    /// null, never throws here.
    /// </summary>
    public ProjectVariant(string uniqueId, string description, int index)
    {
        uniqueId = !string.IsNullOrWhiteSpace(uniqueId) ? uniqueId : string.Empty;
        description = !string.IsNullOrWhiteSpace(description) ? description : string.Empty;
        Id = new ProjectVariantId(uniqueId, description);
        Index = index;
    }

    public ProjectVariant(Melnotro.Sch.Data.Project.Project.ProjectVariantData projectVariant)
        : this(projectVariant.UniqueId, projectVariant.Description, projectVariant.Index)
    {
        // The field now refers to the data object's own dictionary rather than a copy, so later
        // AddParameter calls write into it, and its key comparison is whatever that dictionary was
        // built with.
        parameters = projectVariant.Parameters;

        foreach (var variationData in projectVariant.Variations)
        {
            AddVariation(new Variation(variationData, Id));
        }
    }

    /// <summary>
    /// Does a hard copy of source project variant.
    /// </summary>
    public ProjectVariant(ProjectVariant projectVariant, IEnumerable<Variation> variations)
    {
        Id = projectVariant.Id;
        Index = projectVariant.Index;

        // Only the passed-in variations are taken, not those of the source variant, and each is
        // rebuilt against this Id.
        foreach (var variation in variations)
        {
            AddVariation(new Variation(variation, Id));
        }

        // Parameters go into this instance's own case-insensitive dictionary, so changes here do
        // not reach the source.
        foreach (var pair in projectVariant.parameters)
        {
            parameters.Add(pair.Key, pair.Value);
        }
    }

    #endregion

    #region Properties

    public IReadOnlyDictionary<string, string> Parameters => parameters;

    public ProjectVariantId Id { get; }

    public string UniqueId => Id.UniqueId;

    public string Description => Id.Description;

    public int Index { get; }
    #endregion

    #region Methods

    public IReadOnlyList<Variation> GetVariations()
    {
        return variations;
    }

    public bool TryGetVariationByUniqueId(string variationUniqueId, out Variation variation)
    {
        // A null id makes the dictionary throw ArgumentNullException.
        return uniqueIdToVariation.TryGetValue(variationUniqueId, out variation!);
    }

    /// <summary>
    /// Gets the actual quantity of variations with provided logical unique Id.
    /// </summary>
    public int GetVariationsCountByLogicalUniqueId(string variationLogicalUniqueId)
    {
        // Counts distinct unique ids, compared ignoring case, that end in this logical id; 0 when
        // none was indexed.
        if (logicalUniqueIdToUniqueIds.TryGetValue(variationLogicalUniqueId, out var uniqueIds))
        {
            return uniqueIds.Count;
        }

        return 0;
    }

    /// <summary>
    /// Gets a enumeration of variations with provided logical unique Id.
    /// </summary>
    public IEnumerable<Variation> GetVariationsByLogicalUniqueId(string variationLogicalUniqueId)
    {
        // This is an iterator, so the maps are read when the result is enumerated, not when the
        // method is called.
        if (logicalUniqueIdToUniqueIds.TryGetValue(variationLogicalUniqueId, out var uniqueIds))
        {
            foreach (var uniqueId in uniqueIds)
            {
                if (uniqueIdToVariation.TryGetValue(uniqueId, out var variation))
                    yield return variation;
            }
        }
    }

    public bool TryGetVariationByDesignator(string variationDesignator, out Variation variation)
    {
        return designatorToVariation.TryGetValue(variationDesignator, out variation!);
    }

    public IEnumerable<Variation> GetVariationsByKind(TVariationKind variationKind)
    {
        // Reads the map values, so if two variations shared a unique id only the later one is
        // returned, while GetVariations still lists both.
        return uniqueIdToVariation.Values.Where(variation => variation.Kind == variationKind);
    }

    public void AddVariation(Variation variation)
    {
        // Add it to list.
        variations.Add(variation);

        // The list keeps every added variation, duplicates included, while each map below keeps
        // the last one per key.
        string uniqueId = variation.UniqueId;

        // Add it to Unique Id to variation.
        uniqueIdToVariation[uniqueId] = variation;

        // Add it to logical Id.
        int index = uniqueId.LastIndexOf('\\');
        // The logical id is the text after the last backslash: "Sheet1\U5" is indexed under "U5".
        // Ids with no backslash or ending in one stay out of this map and count as 0.
        if (index != -1
            && index != uniqueId.Length - 1)
        {
            string logicalUniqueId = uniqueId.Substring(index + 1);
            if (!logicalUniqueIdToUniqueIds.TryGetValue(logicalUniqueId, out var uniqueIds))
            {
                // The set ignores case, so re-adding the same unique id does not raise the count.
                logicalUniqueIdToUniqueIds.Add(logicalUniqueId, uniqueIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            }
            uniqueIds.Add(uniqueId);
        }

        // Add it to variation designator to variation map.
        designatorToVariation[variation.Designator] = variation;
    }

    public void AddParameter(string parameterName, string parameter)
    {
        // A null name is stored under the empty key and a blank value as an empty string; an
        // existing name is overwritten.
        parameters[parameterName ?? string.Empty] = !string.IsNullOrWhiteSpace(parameter) ? parameter : string.Empty;
    }

    #endregion

    readonly List<Variation> variations = new();
    /// <summary>
    /// These maps compare keys ordinally ignoring case, so "U5" and "u5" are the same key.
    /// </summary>
    readonly Dictionary<string, Variation> uniqueIdToVariation = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, HashSet<string>> logicalUniqueIdToUniqueIds = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Variation> designatorToVariation = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> parameters = new(StringComparer.OrdinalIgnoreCase);
}
