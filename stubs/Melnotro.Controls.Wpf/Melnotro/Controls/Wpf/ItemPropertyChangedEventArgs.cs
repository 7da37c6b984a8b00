// Stand-in for the host's Melnotro.Controls.Wpf.ItemPropertyChangedEventArgs: which item of a collection changed which property.
using System;

namespace Melnotro.Controls.Wpf
{
    public class ItemPropertyChangedEventArgs<T> : EventArgs
    {
        public ItemPropertyChangedEventArgs(T item, string propertyName)
        {
            Item = item;
            PropertyName = propertyName;
        }

        public T Item { get; }

        public string PropertyName { get; }
    }
}
