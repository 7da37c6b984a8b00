using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Can be used with "UseInViewUpdate" attribute to specify which properties needs to update corresponding views.
/// Attribute MarkPropertiesToViewUpdateAttribute is required for "UseInViewUpdate"
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class MarkPropertiesToViewUpdateAttribute : Attribute
{
    /// <summary>
    /// Marker only. It goes on the class, which owns the properties marked for view update.
    /// </summary>
    public MarkPropertiesToViewUpdateAttribute()
    {
    }
}
