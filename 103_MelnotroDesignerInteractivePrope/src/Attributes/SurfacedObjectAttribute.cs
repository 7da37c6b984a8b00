using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Attributes
{
    /// <summary>
    /// Marks a data object whose properties marked <see cref="PropertyIncludedToPanelsAttribute"/>
    /// the host's panels show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SurfacedObjectAttribute : Attribute
    {
    }
}
