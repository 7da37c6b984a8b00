using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Hides view title and editor if a value is null
/// Uses to hide editor views in placing dialog which does not allow to change a property value in placing dialog.
/// Used in a view definition (see GridBotHeaderControlView.xaml.cs) for placing
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class HiddenWhenPlacingAttribute : Attribute
{
    /// <summary>
    /// Marker only. It is read by view generation for the placing dialog.
    /// </summary>
    public HiddenWhenPlacingAttribute()
    {
    }
}
