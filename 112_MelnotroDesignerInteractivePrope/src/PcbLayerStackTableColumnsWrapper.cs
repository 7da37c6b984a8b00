/*
 * Holds the column wrappers of one layer stack table: AvailableItems has every column and Items
 * has only the visible ones. Both lists are rebuilt by Reload. The wrappers route their writes
 * through InvokeDomainMethod here, which forwards to the table data object.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerStackTableColumnsWrapper : BaseExtrernalInterfaceWrapper
    {
        private readonly PcbLayerStackTableDataObject container;

        public ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper> Items { get; }
        public ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper> AvailableItems { get; }

        public PcbLayerStackTableColumnsWrapper(IPCB_LayerStackTableColumns containedObject, PcbLayerStackTableDataObject container)
            : base(containedObject)
        {
            this.container = container;
            // The same one-element array is the data object list for both collections.
            var dataObject = new[] { this.container };

            Items = new ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper>(dataObject);
            AvailableItems = new ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper>(dataObject);
        }

        public PcbLayerStackTableDataObject Table
        {
            get { return container; }
        }
        public new IPCB_LayerStackTableColumns WrappedObject => base.WrappedObject as IPCB_LayerStackTableColumns;

        /// <summary>
        /// Disposes the old wrappers first so their measurement system subscriptions are dropped.
        /// Items holds the same instances, so clearing it is enough. Items is filtered by
        /// visibility only at reload time, so later visibility changes show up there only after the
        /// next Reload.
        /// </summary>
        public void Reload()
        {
            foreach (var column in this.AvailableItems)
            {
                column?.Dispose();
            }

            this.Items.Clear();
            this.AvailableItems.Clear();
            this.AvailableItems.AddRange(this.GetAllColumns());
            this.Items.AddRange(this.AvailableItems.Where(x => x.IsVisible));
        }


        public void InvokeDomainMethod(System.Action method)
        {
            this.container?.InvokeDomainMethod(method);
        }

        /// <summary>
        /// The result holds the method's return value only if the container runs the action before
        /// returning; with no container it stays default(T).
        /// </summary>
        public T InvokeDomainMethod<T>(System.Func<T> method)
        {
            T result = default(T);
            this.container?.InvokeDomainMethod(() => result = method());
            return result;
        }

        /// <summary>
        /// Lazy iterator: each enumeration builds new wrappers, and each of them subscribes to the
        /// table's events, so Reload enumerates it only once.
        /// </summary>
        public IEnumerable<PcbLayerStackTableColumnWrapper> GetAllColumns()
        {
            if (WrappedObject == null)
            {
               yield break;
            }
            var count = WrappedObject.GetCount();
            for (var i = 0; i < count; ++ i)
            {
                yield return new PcbLayerStackTableColumnWrapper(WrappedObject.GetColumnByIndex_IPCB_LayerStackTableColumns(i), this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            this.AvailableItems.Cleanup();
            base.Dispose(disposing);
        }
    }
}
