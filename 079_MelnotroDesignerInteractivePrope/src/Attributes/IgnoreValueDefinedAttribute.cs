using System;

namespace Melnotro.Designer.InteractiveProperties.Common.Attributes;

/// <summary>
/// Marks a data object property whose setter ignores the given value coming from the panel.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class IgnoreValueDefinedAttribute : Attribute
{
    public object IgnoreValue { get; set; }
}
