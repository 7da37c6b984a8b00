/*
 * Wraps one drill-table column for binding in the properties panel. Getters read the wrapped
 * column's state directly and fall back to defaults (-1, Blank, null, 0, false, Custom) once the
 * column reports it is no longer assigned. Setters send each write through the owning columns
 * collection's InvokeDomainMethod, which hands it to the table data object, and then raise a
 * property change. The Sorted, SortAsc and SortIndex fields are shown as a single SortOrder. When
 * a column enters or leaves the sort, the collection renumbers the other sorted columns.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Built either as a live wrapper bound to a column and its collection, or as an empty-value
    /// placeholder with no container, in which case InvokeDomainMethod runs nothing.
    /// </summary>
    public class PcbDrillTableColumnWrapper : BaseExtrernalInterfaceWrapper, INotifyObject
    {
        #region BaseWrapper Overrides

        public PcbDrillTableColumnWrapper(PCBInterfaces.IPCB_DrillTableColumn containedObject, PcbDrillTableColumnsWrapper container)
            : base(containedObject)
        {
            this.container = container;

            // Subscribes to unit changes so the panel refreshes displayed widths; Dispose
            // unsubscribes.
            if (container.Table != null)
            {
                this.container.Table.MeasurementSystemChanged += DataObjectOnMeasurementSystemChanged;
            }
        }

        public PcbDrillTableColumnWrapper(string emptyValue)
            : base(emptyValue)
        { }

        #endregion BaseWrapper Overrides

        #region MeasurementSystem

        /// <summary>
        /// Read through the container's table on every access, so it reflects the table's current
        /// units; this needs a container.
        /// </summary>
        public MeasurementSystem MeasurementSystem => container.Table.MeasurementSystem;

        protected virtual void MeasurementSystemChanged(MeasurementSystem measurement) { }

        /// <summary>
        /// Passes the table's unit change on as a MeasurementSystem property change, then gives the
        /// new system to subclasses through the virtual hook.
        /// </summary>
        private void DataObjectOnMeasurementSystemChanged(object sender, MeasurementChangedEventArgs args)
        {
            NotifyPropertyChanged("MeasurementSystem");
            MeasurementSystemChanged(args.MeasurementSystem);
        }

        protected IMeasurementSystemProvider DataObject => container?.Table;

        /// <summary>
        /// Detaching the handler means the table's event no longer references this wrapper. The
        /// null check covers the empty-value wrapper, which never subscribed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (container?.Table != null)
            {
                container.Table.MeasurementSystemChanged -= DataObjectOnMeasurementSystemChanged;
            }
            base.Dispose(disposing);
        }
        #endregion MeasurementSystem

        //
        // PCBDrillTableColumn wrappers.
        //

        public new PCBInterfaces.IPCB_DrillTableColumn WrappedObject {
            get
            {
                var wrappedObject = base.WrappedObject as PCBInterfaces.IPCB_DrillTableColumn;

                // Every read checks ColumnAssigned. Once the column reports unassigned, this
                // getter disposes the wrapper, which drops its unit-change handler, and returns
                // null, so the properties below fall back to their defaults.
                if (wrappedObject != null && !wrappedObject.ColumnAssigned())
                {
                    wrappedObject = null;
                    Dispose();
                }

                return wrappedObject;
            }
            protected set => base.WrappedObject = value;
        }

        /// <summary>
        /// Index -1 and the Blank type are what an unassigned column reports.
        /// </summary>
        public int ColumnIndex => WrappedObject?.GetState_ColumnIndex() ?? -1;

        public RT_PCB.TDrillTableColumnType ColumnType => WrappedObject?.GetState_ColumnType() ?? RT_PCB.TDrillTableColumnType.eDrillTableColumnType_Blank;

        public string Caption
        {
            get => WrappedObject?.GetState_Caption();
            set
            {
                if (WrappedObject != null)
                {
                    // Without a wrapped column the setter does nothing. Otherwise the write goes
                    // through the domain invoker, and the change is announced even if there was no
                    // table to run it.
                    InvokeDomainMethod((Action)(() =>
                        WrappedObject.SetState_Caption(value)));
                    NotifyPropertyChanged(nameof(Caption));
                }
            }
        }

        public bool Sorted => WrappedObject?.GetState_Sorted() ?? false;

        public PcbDrillTableColumnSortOrder SortOrder
        {
            get => GetSortOrder();
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod((Action)(() => SetSortOrder(value)));
                    NotifyPropertyChanged(nameof(SortOrder));
                }
            }
        }

        public int SortIndex
        {
            get => WrappedObject?.GetState_SortIndex() ?? -1;
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod(() => WrappedObject.SetState_SortIndex(value));
                    NotifyPropertyChanged(nameof(SortOrder));
                }
            }
        }

        #region Primative Access functions

        protected void InvokeDomainMethod(Action method)
        {
            container?.InvokeDomainMethod(method);
        }

        /// <summary>
        /// A false Sorted flag maps to None whatever SortAsc holds; otherwise SortAsc picks
        /// Ascending or Descending.
        /// </summary>
        private PcbDrillTableColumnSortOrder GetSortOrder()
        {
            if (WrappedObject == null || !WrappedObject.GetState_Sorted())
            {
                return PcbDrillTableColumnSortOrder.None;
            }

            return WrappedObject.GetState_SortAsc() ? PcbDrillTableColumnSortOrder.Ascending : PcbDrillTableColumnSortOrder.Descending;
        }

        private void SetSortOrder(PcbDrillTableColumnSortOrder value)
        {
            if (WrappedObject == null)
            {
                return;
            }

            var isSorted = WrappedObject.GetState_Sorted();
            var sortIndex = WrappedObject.GetState_SortIndex();
            // Leaving the sort closes the gap among sibling indexes before this column's index is
            // cleared. Example: with indexes A=0, B=1, C=2, setting B to None lowers C to 1 and
            // sets B to -1. B itself is not moved, because only indexes above 1 shift.
            if (value == PcbDrillTableColumnSortOrder.None && isSorted && sortIndex != -1)
            {
                container.DecreaseSortIndexes(sortIndex);
                WrappedObject.SetState_SortIndex(-1);
            }
            // A column entering the sort goes after the highest index in use: 2 when 0 and 1 are
            // taken, 0 when nothing is sorted. A column that is already sorted keeps its index
            // when only its direction changes.
            if (value != PcbDrillTableColumnSortOrder.None && !isSorted)
            {
                WrappedObject.SetState_SortIndex(container.GetNextSortIndex());
            }

            // None writes Sorted false and SortAsc true; GetSortOrder then ignores SortAsc.
            WrappedObject.SetState_Sorted(value != PcbDrillTableColumnSortOrder.None);
            WrappedObject.SetState_SortAsc(value != PcbDrillTableColumnSortOrder.Descending);
        }

        public RT_PCB.TTextAlignment TextAlignment
        {
            get => GetTextAlignment();
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod((Action)(() => SetTextAlignment(value)));
                    NotifyPropertyChanged(nameof(TextAlignment));
                }
            }
        }

        private RT_PCB.TTextAlignment GetTextAlignment()
        {
            // Custom is returned when no column is wrapped; NextAlign turns it into Center.
            return WrappedObject == null ? RT_PCB.TTextAlignment.eTextAligmentCustom : WrappedObject.GetState_TextAlignment();
        }

        private void SetTextAlignment(RT_PCB.TTextAlignment value)
        {
            if (WrappedObject == null)
            {
                return;
            }

            InvokeDomainMethod(() => WrappedObject.SetState_TextAlignment(value));
        }

        public SmartNumericValue<int> Width
        {
            // Returns 0 once the column is unassigned, like the other getters.
            get => WrappedObject?.GetState_Width() ?? 0;
            set
            {
                // The write is skipped when the value equals the current width. A calculated value
                // first receives the current width through SetNumericParam, and Compute then
                // produces the integer that is stored.
                if (WrappedObject != null && !Equals(Width, value))
                {
                    if (value.IsCalculated)
                    {
                        value.SetNumericParam(Width);
                    }
                    InvokeDomainMethod((Action)(() =>
                        WrappedObject.SetState_Width(value.Compute())));
                }

                // Raised every time, including when the write was skipped, so bindings read the
                // stored width again.
                NotifyPropertyChanged(nameof(Width));
            }
        }

        private ICommand changeAlignCommand;
        /// <summary>
        /// Created on first access and cached, so every binding sees the same command instance.
        /// </summary>
        public ICommand ChangeAlignCommand =>
            changeAlignCommand ?? (changeAlignCommand = new SimpleCommand(ChangeAlign));

        /// <summary>
        /// Cycles Center to Left, Left to Right, and Right back to Center. Any other alignment,
        /// including the Custom fallback, restarts at Center.
        /// </summary>
        private RT_PCB.TTextAlignment NextAlign()
        {
            switch (TextAlignment)
            {
                case RT_PCB.TTextAlignment.eTextAligmentCenter:
                    return RT_PCB.TTextAlignment.eTextAligmentLeft;
                case RT_PCB.TTextAlignment.eTextAligmentLeft:
                    return RT_PCB.TTextAlignment.eTextAligmentRight;
                case RT_PCB.TTextAlignment.eTextAligmentRight:
                    return RT_PCB.TTextAlignment.eTextAligmentCenter;
                default:
                    return RT_PCB.TTextAlignment.eTextAligmentCenter;
            }
        }

        private void ChangeAlign()
        {
            TextAlignment = NextAlign();
            NotifyPropertyChanged(nameof(TextAlignment));
        }

        /// <summary>
        /// Raises change notifications for the four editable properties so bound views read them
        /// again from the column.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Caption));
            NotifyPropertyChanged(nameof(SortOrder));
            NotifyPropertyChanged(nameof(TextAlignment));
            NotifyPropertyChanged(nameof(Width));
        }

        #endregion Primative Access Functions

        /// <summary>
        /// The owning collection supplies the table (units and the domain invoker) and the
        /// sort-index bookkeeping. It is null for the empty-value wrapper.
        /// </summary>
        private readonly PcbDrillTableColumnsWrapper container;
    }
}
