using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The rows a grid editor shows and the rows selected in it; a refill inside a suppress block
    /// raises one reset at its end instead of one change per row.
    /// </summary>
    public class ViewModelWrapperCollection<T> : ObservableCollection<T> where T : class
    {
        private int suppressChangeEvents;
        private ViewModelWrapperCollection<T> selectedItems;

        public ViewModelWrapperCollection<T> SelectedItems => selectedItems ??= new ViewModelWrapperCollection<T>();

        /// <summary>True while a row is being edited in the grid.</summary>
        public bool IsEditing => this.OfType<IEditingObject>().Any(i => i.IsEditing);

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public void ClearSelectedItems()
        {
            selectedItems?.Clear();
        }

        public void NotifyPropertiesChanged()
        {
            foreach (var item in this.OfType<INotifyObject>().ToList())
            {
                item.NotifyPropertiesChanged();
            }
        }

        /// <summary>Lets go of the rows and the selection when the editor is done with them.</summary>
        public void Cleanup()
        {
            ClearSelectedItems();
            using (DeclareSuppressChangeEventsBlock())
            {
                Clear();
            }
        }

        public IDisposable DeclareSuppressChangeEventsBlock()
        {
            suppressChangeEvents++;
            return new SuppressBlock(this);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (suppressChangeEvents == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        private sealed class SuppressBlock : IDisposable
        {
            private ViewModelWrapperCollection<T> owner;

            public SuppressBlock(ViewModelWrapperCollection<T> owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                if (owner != null && --owner.suppressChangeEvents == 0)
                {
                    owner.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                owner = null;
            }
        }
    }
}
