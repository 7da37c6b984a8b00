/*
 * The read-only view of a compiled component that the signal creator works with: its identity and
 * designator, its hierarchy path, its pins and parameters, its project variant, and the references
 * that tie it to its library item. Single parts and multi-part components are handled through this
 * one shape.
 */
namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Layer2Base.Design.Geometry;
    using Melnotro.Sch.SignalCreator.Project;
    using RT_Library;

    /// <summary>
    /// A compiled component: a single part (<see cref="PartInfo"/>) or a multi-part component
    /// (<see cref="MultiPartInfo"/>) made of its placed parts.
    /// </summary>
    public interface IPartInfo
    {
        Layer3Id Id { get; }

        Part Part { get; }

        PartFullDesignatorInfo FullDesignatorInfo { get; }

        HierarchyPath HierarchyPath { get; }

        string UniqueId { get; }

        bool IsAlternatePart { get; }

        /// <summary>
        /// For a multi-part component, these are its placed parts in the order they were added.
        /// </summary>
        IReadOnlyList<PartInfo> GetSubParts();

        IReadOnlyList<PinInfo> GetPins();

        string Footprint { get; }

        ProjectVariant ProjectVariant { get; }

        int ProjectVariantIndex { get; }

        IReadOnlyDictionary<string, ParameterInfo> GetParameters();

        ParameterInfo GetParameter(string name);

        Point GetDesignatorLocation();

        string GetSourceLibraryName();

        string GetLibraryReference();

        TLibIdentifierKind GetLibIdentifierKind();

        string GetLibraryIdentifier();

        string GetDesignItemId();

        string GetSymbolReference();

        bool GetUseLibraryName();

        bool GetUseDbTableName();

        string GetVaultGuid();

        string GetItemGuid();

        string GetRevisionGuid();

        bool IsValidForComparison();

        IEnumerable<string> GetComponentClasses();
    }
}
