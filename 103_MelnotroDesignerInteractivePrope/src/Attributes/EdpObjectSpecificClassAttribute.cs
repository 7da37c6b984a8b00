using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Marks a data object class that wraps an object only the host's own document model has.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EdpObjectSpecificClassAttribute : Attribute
    {
    }
}
