using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Melnotro.BOM.Common.UI.Utils
{
    /// <summary>
    /// An observable list filled from its source when first read, and filled again on Update.
    /// </summary>
    public class SourcedCollection<T>
    {
        private readonly Func<IEnumerable<T>> source;
        private readonly ObservableCollection<T> items = new ObservableCollection<T>();
        private bool filled;

        public SourcedCollection(Func<IEnumerable<T>> source)
        {
            this.source = source;
            this.AsReadonly = new ReadOnlyObservableCollection<T>(this.items);
        }

        public ReadOnlyObservableCollection<T> AsReadonly
        {
            get
            {
                if (!this.filled)
                {
                    this.Update(true);
                }
                return this.asReadonly;
            }
            private set { this.asReadonly = value; }
        }

        private ReadOnlyObservableCollection<T> asReadonly;

        /// <summary>
        /// Refills the list from the source; unless forced, a list nobody has read yet is left for
        /// its first read.
        /// </summary>
        public void Update(bool force)
        {
            if (!force && !this.filled)
            {
                return;
            }
            this.filled = true;
            this.items.Clear();
            foreach (var item in this.source())
            {
                this.items.Add(item);
            }
        }
    }
}
