/*
 * Lets each selection object be switched on or off by its id, and raises change notifications when
 * the filter as a whole is enabled or disabled.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface ISelectionFilter
        : INotifyPropertyChanged
    {
        bool Enabled { get; set; }
        IEnumerable<ISelectionFilterItem> SelectionObjects { get; }
        void UpdateSelectionSate(int selectionObjectId, bool value );
    }
}
