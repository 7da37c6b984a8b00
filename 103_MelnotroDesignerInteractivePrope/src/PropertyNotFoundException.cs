using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>Thrown when a view model or data object has no property of the name asked for.</summary>
    public class PropertyNotFoundException : Exception
    {
        public PropertyNotFoundException(string propertyName, string typeName)
            : base(typeName == null ? $"Property '{propertyName}' not found" : $"Property '{propertyName}' not found in '{typeName}'")
        {
        }
    }
}
