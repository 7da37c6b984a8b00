using System;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Allows to apply view changes on other properties while current one is changing.
/// The attribute works only when "ComplexViewEditorModel.ApplyPropertiesBigChanges" is true (default is true).
/// Examples:
/// 1. Prevent views from being moved to different positions (e.g. when user changes an enum-based property and select another from items)
/// 2. Reload view in runtime (e.g. connector styling)
/// Pay attention next:
/// *Marking a big amount of properties with this attribute may produce performance issues*
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class UseInViewUpdateAttribute : Attribute
{
    /// <summary>
    /// Marker only. It can be applied to a property, and multiple uses are not restricted.
    /// </summary>
    public UseInViewUpdateAttribute()
    {
    }
}
