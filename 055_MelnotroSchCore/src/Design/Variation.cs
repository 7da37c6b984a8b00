/*
 * A component variation for one designator within a project variant, holding its kind, an optional
 * alternate part and library link, and a case-insensitive parameter map. It can be built from raw
 * values, from project variation data, or by copying another variation under a new variant,
 * optionally with a new unique id. IsSamePart decides by variation kind whether the alternate link
 * still counts as the original part for a given footprint.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Data.Project;
using RT_Workspace;

namespace Melnotro.Sch.Core.Design;

public class Variation
{
    public string Designator { get; }

    public string UniqueId { get; }

    public TVariationKind Kind { get; }

    public string AlternatePart { get; }

    public Melnotro.Sch.Data.Project.Project.AlternateLibraryLink AlternateLibraryLink { get; }

    public ProjectVariantId ProjectVariantId { get; }

    public PartDefinition PartDefinition { get; set; }

    /// <summary>
    /// Keys ignore case, so "Value" and "VALUE" share one entry, except when the VariationData
    /// constructor replaces this map with its own dictionary.
    /// </summary>
    private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);


    public Variation(string designator, string uniqueId, TVariationKind kind, string alternatePart,
                     Melnotro.Sch.Data.Project.Project.AlternateLibraryLink alternateLibraryLink, ProjectVariantId projectVariantId)
    {
        // A null or whitespace-only designator is stored as an empty string; the alternate part
        // below is normalized the same way.
        Designator = !string.IsNullOrWhiteSpace(designator) ? designator : string.Empty;
        UniqueId = uniqueId;
        Kind = kind;
        AlternatePart = !string.IsNullOrWhiteSpace(alternatePart) ? alternatePart : string.Empty;
        AlternateLibraryLink = alternateLibraryLink;
        ProjectVariantId = projectVariantId;
    }

    /// <summary>
    /// Keeps the source's unique id and changes only the variant.
    /// </summary>
    public Variation(Variation variation, ProjectVariantId projectVariantId) : this(variation, variation.UniqueId,
                                                                                    projectVariantId)
    {
        //nothing to do
    }

    public Variation(Variation variation, string uniqueId, ProjectVariantId projectVariantId)
    {
        Designator = variation.Designator;
        UniqueId = uniqueId;
        Kind = variation.Kind;
        AlternatePart = variation.AlternatePart;
        // Clones the library link through its copy constructor so the two variations do not share
        // it; a null link stays null.
        AlternateLibraryLink = variation.AlternateLibraryLink != null ? new Melnotro.Sch.Data.Project.Project.AlternateLibraryLink(variation.AlternateLibraryLink) : null;
        ProjectVariantId = projectVariantId;

        // Copies entries one by one into this instance's fresh case-insensitive map.
        foreach (var kvp in variation.parameters)
        {
            parameters.Add(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// The data object's own dictionary becomes the map, so its key comparison and any later
    /// changes to it apply to this variation.
    /// </summary>
    public Variation(Melnotro.Sch.Data.Project.Project.VariationData variation, ProjectVariantId projectVariantId) : this(variation.Designator, variation.UniqueId,
                                                                                                        variation.Kind, variation.AlternatePart,
                                                                                                        variation.AlternateLibraryLink, projectVariantId)
    {
        //overwriting empty parameters field with populated one
        parameters = variation.Parameters;
    }

    public bool TryGetParameter(string parameterName, out string parameter) => parameters.TryGetValue(parameterName, out parameter);
    public IReadOnlyDictionary<string, string> GetParameters() => parameters;

    /// <summary>
    /// A null name is stored under the empty key, a blank value is stored as empty, and an existing
    /// key is overwritten.
    /// </summary>
    public void AddParameter(string parameterName, string parameter) =>
        parameters[parameterName ?? string.Empty] = !string.IsNullOrWhiteSpace(parameter) ? parameter : string.Empty;

    public bool IsSamePart(string originalFootprint)
    {
        // Without a library link, the variation is always treated as the same part.
        if (AlternateLibraryLink is null)
        {
            return true;
        }

        switch (Kind)
        {
            case TVariationKind.eVariationKind_Footprint:
                // Footprint kind: same part when the link is invalid or its footprint is the same
                // as or compatible with the original.
                return !AlternateLibraryLink.IsValid() || AlternateLibraryLink.HasSameOrCompatibleFootprint(originalFootprint);

            case TVariationKind.eVariationKind_Other:
                // Other kind: same part only when the link is invalid and the footprint still
                // matches.
                return !AlternateLibraryLink.IsValid() && AlternateLibraryLink.HasSameOrCompatibleFootprint(originalFootprint);

            default: // eVariationKind_Simple
                return true;
        }
    }

    /// <summary>
    /// Variation has footprint information, but diffrent schematic library reference.
    /// </summary>
    public bool HasSameFootprint(string originalFootprint) =>
        Kind == TVariationKind.eVariationKind_Other && AlternateLibraryLink != null && AlternateLibraryLink.HasSameOrCompatibleFootprint(originalFootprint);
}
