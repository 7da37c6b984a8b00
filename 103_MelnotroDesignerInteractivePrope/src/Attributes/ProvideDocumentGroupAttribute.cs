using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Marks the resource provider whose resources serve a group of document kinds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideDocumentGroupAttribute : Attribute
    {
        public ProvideDocumentGroupAttribute(Type resourceProviderType)
        {
            ResourceProviderType = resourceProviderType;
        }

        public Type ResourceProviderType { get; }
    }
}
