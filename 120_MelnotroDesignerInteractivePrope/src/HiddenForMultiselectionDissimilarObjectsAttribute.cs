using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Normally, multiselection displays a field with title for a dissimilar object if the property for dissimilar objects is null; otherwise, the title is hidden.
/// Uses to hide editor view (title + editor) if a property value of dissimilar objects is null.
/// Used in a view definition (see GridBotHeaderControlView.xaml.cs) for multiselection
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class HiddenForMultiselectionDissimilarObjectsAttribute : Attribute
{
    /// <summary>
    /// Marker only with no data. It applies to a property at most once.
    /// </summary>
    public HiddenForMultiselectionDissimilarObjectsAttribute()
    {
    }
}
