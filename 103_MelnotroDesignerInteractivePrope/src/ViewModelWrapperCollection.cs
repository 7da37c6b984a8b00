using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The rows a grid editor shows and the rows selected in it; a refill inside a suppress block
    /// raises one reset at its end instead of one change per row.
    /// </summary>
    public class ViewModelWrapperCollection<T> : ObservableCollection<T>
    {
        private int suppressChangeEvents;
        private ViewModelWrapperCollection<T> selectedItems;

        public ViewModelWrapperCollection()
        {
        }

        /// <summary>The rows of the data objects that own them, as the panel shows them together.</summary>
        public ViewModelWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : this(dataObjects, Enumerable.Empty<T>())
        {
        }

        /// <summary>The rows of one data object.</summary>
        public ViewModelWrapperCollection(IDataObject dataObject)
            : this(new[] { dataObject })
        {
        }

        public ViewModelWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
            DataObjects = dataObjects;
        }

        /// <summary>The data objects whose rows these are.</summary>
        public IEnumerable<IDataObject> DataObjects { get; }

        public ViewModelWrapperCollection<T> SelectedItems
        {
            get
            {
                if (selectedItems == null)
                {
                    selectedItems = new ViewModelWrapperCollection<T>();
                    selectedItems.CollectionChanged += (sender, e) => SelectionChanged();
                }

                return selectedItems;
            }
        }

        /// <summary>Called when the rows selected in the grid change.</summary>
        protected virtual void SelectionChanged()
        {
        }

        /// <summary>True while a row is being edited in the grid.</summary>
        public bool IsEditing => this.OfType<IEditingObject>().Any(i => i.IsEditing);

        /// <summary>The value the selected rows share; default where they differ or none is selected.</summary>
        protected TResult GetValue<TResult>(Func<T, TResult> getter)
        {
            var values = SelectedItems.Select(getter).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : default;
        }

        /// <summary>Writes a value to every selected row.</summary>
        protected void SetValue(Action<T> setter)
        {
            foreach (var item in SelectedItems.ToList())
            {
                setter(item);
            }
        }

        protected void NotifyPropertyChange(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public virtual void ClearSelectedItems()
        {
            selectedItems?.Clear();
        }

        public virtual void NotifyPropertiesChanged()
        {
            foreach (var item in this.OfType<INotifyObject>().ToList())
            {
                item.NotifyPropertiesChanged();
            }
        }

        /// <summary>Lets go of the rows and the selection when the editor is done with them.</summary>
        public void Cleanup()
        {
            Cleanup(true);
        }

        protected virtual void Cleanup(bool disposing)
        {
            ClearSelectedItems();
            using (DeclareSuppressChangeEventsBlock())
            {
                Clear();
            }
        }

        /// <summary>Holds back the change events of a batch of edits until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            suppressChangeEvents++;
        }

        /// <summary>Ends a batch; the last one raises one reset where raiseReset is set.</summary>
        public void EndUpdate(bool raiseReset)
        {
            if (suppressChangeEvents > 0 && --suppressChangeEvents == 0 && raiseReset)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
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
