/*
 * Raises wrapper-specific property change events, which IBaseWrapper adds alongside
 * INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface INotifyWrapperPropertyChanged
    {
        event EventHandler<WrapperPropertyChangedEventArgs> WrapperPropertyChanged;
    }
}
