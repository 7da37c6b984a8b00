/*
 * Describes one component's variation within a variant: designator, id, variation kind, alternate
 * part and alternate library link, plus its own parameters.
 */
using System;
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Project
{
    public class VariationData
    {
        public string Designator { get; }
        public string UniqueId { get; }
        public TVariationKind Kind { get; }
        public string AlternatePart { get; }
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public AlternateLibraryLink AlternateLibraryLink { get; }

        public VariationData(string designator, string uniqueId, TVariationKind kind, string alternatePart, AlternateLibraryLink alternateLibraryLink)
        {
            Designator = designator;
            UniqueId = uniqueId;
            Kind = kind;
            AlternatePart = alternatePart;
            AlternateLibraryLink = alternateLibraryLink;
        }

        public void AddParameter(string parameterName, string parameter)
        {
            // Null names map to the empty key and whitespace-only values to empty; keys ignore
            // case, so adding "Value" and then "VALUE" leaves one entry holding the second value.
            Parameters[parameterName ?? string.Empty] = !string.IsNullOrWhiteSpace(parameter) ? parameter : string.Empty;
        }
    }
}
