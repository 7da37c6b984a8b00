using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// "true" by default for all "ViewGenerator(s)".
/// Use this attribute to remove "Editor" -> "Attribute" link for "ViewGenerator(s)"
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class ViewGeneratorIgnoreAttribute : Attribute
{
    /// <summary>
    /// Marker only. Its presence alone excludes the property.
    /// </summary>
    public ViewGeneratorIgnoreAttribute()
    {
    }
}
