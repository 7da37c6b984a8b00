/*
 * Change-notifying view of a linked component that exposes only its part as read-only text.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdLinkedComponent : INotifyObject
{
    public string Part { get; }
}
