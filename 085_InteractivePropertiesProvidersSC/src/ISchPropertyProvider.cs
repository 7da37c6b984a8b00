/*
 * Extends the generic property provider with a global part-selection mode that can be read and
 * written, and a selection-filter lookup keyed by document kind.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using SCHInterfaces;

namespace InteractiveProperties.Providers.SCH.Contracts;

public interface ISchPropertyProvider : IPropertyProvider
{
    ComponentPartSelectionMode GlobalComponentPartSelectionMode { get; set; }

    ISch_SelectionFilter GetInspectorSelectionFilter(string documentKind);
}
