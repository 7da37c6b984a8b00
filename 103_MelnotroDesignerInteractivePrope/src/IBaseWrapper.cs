/*
 * Wraps an underlying object for presentation and raises both standard and wrapper-specific
 * property change notifications.
 */
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IBaseWrapper : INotifyPropertyChanged, INotifyWrapperPropertyChanged
    {
        object WrappedObject { get; }
        int SelectionKey { get; }
    }
}
