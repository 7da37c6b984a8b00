using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Does not hide editor view with title in multiselection dialog if the property is null.
/// Uses to hide editor views in multiselection dialog which does not allow to change a property value for multiselected objects.
/// Used in a view definition (see GridBotHeaderControlView.xaml.cs) for multiselection
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class HiddenForMultiselectionAttribute : Attribute
{
    /// <summary>
    /// Marker only. It carries no data, so the meaning comes entirely from the code that checks for
    /// it.
    /// </summary>
    public HiddenForMultiselectionAttribute ()
    {
    }
}
