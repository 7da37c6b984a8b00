using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Attributes
{
    /// <summary>
    /// Marks a data object's property that the host's panels (besides the properties panel) show
    /// and edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyIncludedToPanelsAttribute : Attribute
    {
    }
}
