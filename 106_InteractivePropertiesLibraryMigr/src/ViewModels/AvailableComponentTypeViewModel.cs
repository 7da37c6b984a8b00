using System.Collections.Generic;
using LibraryMigrator.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels;

/// <summary>
///     ViewModel wrapper for AvailableComponentType
/// </summary>
public class AvailableComponentTypeViewModel
{
    /// <summary>
    ///     Local display name for the component type
    /// </summary>
    public ValueSettingsString Value { get; set; }

    /// <summary>
    ///     Localized hrId for the component type
    /// </summary>
    public string Hrid { get; set; }

    /// <summary>
    ///     List of children AvailableComponentType
    /// </summary>
    public List<AvailableComponentTypeViewModel> Children { get; set; }

    /// <summary>
    ///     Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // Returns null when Value is null. Children is never initialised here and may be null.
        return Value?.Value;
    }
}
