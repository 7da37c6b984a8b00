/*
 * Holds one project variant: its id, description and index, a parameter map that ignores case, and
 * the list of per-component variations added to it in order.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Data.Project.Project
{
    public class ProjectVariantData
    {
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string UniqueId { get; }
        public string Description { get; }
        public int Index { get; }
        public List<VariationData> Variations { get; } = new List<VariationData>();

        public ProjectVariantData(string uniqueId, string description, int index)
        {
            UniqueId = uniqueId;
            Description = description;
            Index = index;
        }

        public void AddParameter(string parameterName, string parameter)
        {
            // A null name is stored under the empty key and a null or whitespace value as empty; a
            // repeated name in any casing overwrites the earlier value.
            Parameters[parameterName ?? string.Empty] = !string.IsNullOrWhiteSpace(parameter) ? parameter : string.Empty;
        }

        public void AddVariation(VariationData variation)
        {
            // Appends without checking, so duplicate variations are kept in insertion order.
            Variations.Add(variation);
        }
    }
}
