/*
 * Wraps a drill table's column list. It holds an Items collection of per-column wrappers and
 * forwards add, remove, reorder and index queries to the wrapped interface. When there is no
 * wrapped list or the column is unassigned, these return false, -1 or null. Every change runs
 * through InvokeDomainMethod, which passes the action to the owning table data object. The
 * sort-index helpers that column wrappers call work only over the wrappers currently in Items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbDrillTableColumnsWrapper : BaseExtrernalInterfaceWrapper
    {
        #region Constructors

        public PcbDrillTableColumnsWrapper(PCBInterfaces.IPCB_DrillTableColumns containedObject, PcbDrillTableDataObject container)
            : base(containedObject)
        {
            this.container = container;

            Items = new ViewModelWrapperCollection<PcbDrillTableColumnWrapper>(new[] {container});
        }

        public PcbDrillTableColumnsWrapper(string emptyValue)
            : base(emptyValue)
        { }

        #endregion

        #region Object access

        public PcbDrillTableDataObject Table => container;

        //
        // Public
        //

        public PCBInterfaces.IPCB_DrillTableColumns WrappedObject => base.WrappedObject as PCBInterfaces.IPCB_DrillTableColumns;

        #endregion Object access

        /// <summary>
        /// A collection of all columns in this table
        /// </summary>
        public ViewModelWrapperCollection<PcbDrillTableColumnWrapper> Items { get; }

        public PcbDrillTableColumnWrapper Add(RT_PCB.TDrillTableColumnType columnType)
        {
            // Returns null when there is no wrapped list. The new wrapper is built inside the
            // domain call and is not added to Items here.
            return WrappedObject == null ? null : InvokeDomainMethod(() => new PcbDrillTableColumnWrapper(WrappedObject.Add(columnType), this));
        }

        public void Remove(PcbDrillTableColumnWrapper column)
        {
            if (column == null)
                return;

            // The sort gap is closed first, while the column still reports its index. The
            // underlying column is then removed and the wrapper disposed. The wrapper leaves Items
            // after the domain call whether or not a table ran it.
            InvokeDomainMethod((Action)(() =>
            {
                if (column.Sorted && column.SortIndex > -1)
                {
                    DecreaseSortIndexes(column.SortIndex);
                }

                if (column.WrappedObject != null)
                {
                    WrappedObject?.Remove(column.WrappedObject);
                }

                column.Dispose();
            }));
            Items.Remove(column);
            NotifyPropertyChanged(nameof(Items));
        }

        public bool CanMoveUp(PcbDrillTableColumnWrapper column)
        {
            if (WrappedObject == null)
            {
                return false;
            }
            
            // Both the list and the column must be live; an unassigned column gives false without
            // calling the interface.
            var columnWrapper = column?.WrappedObject;
            if (columnWrapper == null)
            {
                return false;
            }

            return WrappedObject.CanMoveUp(columnWrapper);
        }

        public bool CanMoveDown(PcbDrillTableColumnWrapper column)
        {
            if (WrappedObject == null)
            {
                return false;
            }

            var columnWrapper = column?.WrappedObject;
            if (columnWrapper == null)
            {
                return false;
            }

            return WrappedObject.CanMoveDown(columnWrapper);
        }

        public void MoveUp(PcbDrillTableColumnWrapper column)
        {
            if (WrappedObject == null)
            {
                return;
            }

            var columnWrapper = column?.WrappedObject;
            if (columnWrapper != null)
            {
                // Only the wrapped list is reordered; Items keeps its order, and the Items
                // notification prompts bindings to query again.
                InvokeDomainMethod((Action)(() => WrappedObject.MoveUp(columnWrapper)));

                NotifyPropertyChanged(nameof(Items));
            }
        }

        public void MoveDown(PcbDrillTableColumnWrapper column)
        {
            if (WrappedObject == null)
            {
                return;
            }

            var columnWrapper = column?.WrappedObject;
            if (columnWrapper != null)
            {
                InvokeDomainMethod((Action)(() =>
                    WrappedObject.MoveDown(columnWrapper)));

                NotifyPropertyChanged(nameof(Items));
            }
        }

        public int IndexOf(PcbDrillTableColumnWrapper column)
        {
            if (WrappedObject == null)
            {
                return -1;
            }

            var columnWrapper = column?.WrappedObject;

            // Returns -1 for a missing list and for a null or unassigned column.
            return columnWrapper != null ? WrappedObject.IndexOf(columnWrapper) : -1;
        }

        /// <summary>
        /// Builds fresh wrappers for every column; the earlier wrapper instances are disposed and
        /// are no longer in Items.
        /// </summary>
        public void Reload()
        {
            // Disposing first detaches each old wrapper's unit-change handler before the wrapper
            // is dropped.
            foreach (var column in Items)
            {
                column.Dispose();
            }

            Items.Clear();
            Items.AddRange(GetAllColumns());
        }

        /// <summary>
        /// Shifts down every sorted column whose index is above baseIndex; the column at baseIndex
        /// is left alone. Example: indexes 0, 2, 3 with baseIndex 1 become 0, 1, 2. A negative
        /// baseIndex means "not sorted" and is ignored.
        /// </summary>
        public void DecreaseSortIndexes(int baseIndex)
        {
            if (baseIndex < 0)
            {
                return;
            }

            foreach (var sortedColumn in GetSortedColumns())
            {
                var index = sortedColumn.SortIndex;
                if (index > baseIndex)
                {
                    sortedColumn.SortIndex = index - 1;
                }
            }
        }

        public int GetNextSortIndex()
        {
            var sortIndexes = GetSortedColumns().Select(item => item.SortIndex).ToArray();
            // Uses max + 1 rather than the count, so gaps cannot cause a collision: indexes 0 and
            // 3 give 4, and no sorted columns give 0.
            return sortIndexes.Any() ? sortIndexes.Max() + 1 : 0;
        }

        public void InvokeDomainMethod(Action method)
        {
            container?.InvokeDomainMethod(method);
        }

        public T InvokeDomainMethod<T>(Func<T> method)
        {
            var result = default(T);
            // The result is assigned inside the delegate, so it stays default(T) when there is no
            // table or the table does not run the delegate.
            container?.InvokeDomainMethod(() => result = method());
            return result;
        }

        /// <summary>
        /// Lazy: each enumeration builds new wrappers, using the count read when enumeration
        /// starts.
        /// </summary>
        public IEnumerable<PcbDrillTableColumnWrapper> GetAllColumns()
        {
            if (WrappedObject == null)
            {
                yield break;
            }

            var count = WrappedObject.GetState_Count();

            for (var i = 0; i < count; i++)
            {
                yield return new PcbDrillTableColumnWrapper(WrappedObject.GetState_Item(i), this);
            }
        }

        #region Private

        /// <summary>
        /// Only Items is consulted, and Sorted reads through each wrapper, so unassigned columns
        /// drop out.
        /// </summary>
        private IEnumerable<PcbDrillTableColumnWrapper> GetSortedColumns() => Items.Where(item => item.Sorted);
        private readonly PcbDrillTableDataObject container;

        #endregion
    }
}
