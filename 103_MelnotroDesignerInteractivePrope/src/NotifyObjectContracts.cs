/*
 * Defines objects that raise change notifications for all their properties, and enumerables of
 * such items that can also say whether a notification comes from outside.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface INotifyObject
    {
        void NotifyPropertiesChanged();
    }

    public interface INotifyEnumerator<T> : IEnumerable<T>, IEnumerable, INotifyObject
    {
        void NotifyPropertiesChanged(bool isExternalNotify);
    }
}
