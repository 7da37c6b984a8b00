/*
 * Change-notifying object with a read-only description and a selected state that can be read and
 * set.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdSelectableObject : INotifyObject
{
    public string Description { get; }

    public bool IsSelected { get; set; }
}
