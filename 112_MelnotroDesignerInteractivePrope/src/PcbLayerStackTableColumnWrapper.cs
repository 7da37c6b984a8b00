/*
 * Wraps one column of a PCB layer stack table for a property view and a column menu. Reads go
 * straight to the native column interface, and writes go through the owning column collection's
 * InvokeDomainMethod. The constructor subscribes to the table's measurement system event and
 * Dispose removes that subscription, so every wrapper must be disposed to stop receiving it. Each
 * accessor treats a column whose native address is zero as absent and falls back to a default
 * value.
 */
using System.Windows.Input;

using Melnotro.Controls.Wpf;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;

using Basic;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerStackTableColumnWrapper : BaseExtrernalInterfaceWrapper, INotifyObject, IMenuItemSource
    {
        private readonly PcbLayerStackTableColumnsWrapper container;
        private ICommand changeAlignCommand;

        /// <summary>
        /// The container must not be null, because its Table is read without a null check here and
        /// in MeasurementSystem.
        /// </summary>
        public PcbLayerStackTableColumnWrapper(IPCB_LayerStackTableColumn containedObject, PcbLayerStackTableColumnsWrapper container)
            : base(containedObject)
        {
            this.container = container;
            if (this.container.Table != null)
            {
                this.container.Table.MeasurementSystemChanged += DataObjectOnMeasurementSystemChanged;
            }
        }

        public MeasurementSystem MeasurementSystem => this.container.Table.MeasurementSystem;

        /// <summary>
        /// Empty hook that derived wrappers can override; it runs after the MeasurementSystem
        /// notification has been raised.
        /// </summary>
        protected virtual void MeasurementSystemChanged(MeasurementSystem measurement)
        {
        }

        private void DataObjectOnMeasurementSystemChanged(object sender, MeasurementChangedEventArgs args)
        {
            NotifyPropertyChanged(nameof(MeasurementSystem));
            MeasurementSystemChanged(args.MeasurementSystem);
        }

        protected IMeasurementSystemProvider DataObject => this.container?.Table;

        protected override void Dispose(bool disposing)
        {
            if (this.container?.Table != null)
            {
                this.container.Table.MeasurementSystemChanged -= DataObjectOnMeasurementSystemChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A released native column reports a zero address; returning null then makes every member
        /// below take its "no column" path.
        /// </summary>
        public new IPCB_LayerStackTableColumn WrappedObject
        {
            get
            {
                var result = base.WrappedObject as IPCB_LayerStackTableColumn;
                if (result != null && result.I_ObjectAddress() == System.IntPtr.Zero)
                {
                    result = null;
                }

                return result;
            }
            protected set { base.WrappedObject = value; }
        }

        /// <summary>
        /// Reads -1 when no column is wrapped.
        /// </summary>
        public int ColumnIndex => this.WrappedObject?.GetState_Index() ?? -1;

        public string Caption
        {
            get { return WrappedObject?.GetState_Caption(); }
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod(() => WrappedObject.SetState_Caption(value));
                    NotifyPropertyChanged(nameof(Caption));
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no container, so writes are dropped rather than failing.
        /// </summary>
        protected void InvokeDomainMethod(System.Action method)
        {
            this.container?.InvokeDomainMethod(method);
        }

        public TTextAlignment CellAlignment
        {
            get { return GetCellAlignment(); }
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod(() => SetCellAlignment(value));
                    NotifyPropertyChanged((nameof(CellAlignment)));
                }
            }
        }

        private TTextAlignment GetCellAlignment()
        {
            if(WrappedObject == null)
            {
                return default(TTextAlignment);
            }

            return WrappedObject.GetState_CellAlignment();
        }

        /// <summary>
        /// Header and cell alignment are always set to the same value.
        /// </summary>
        private void SetCellAlignment( TTextAlignment value)
        {
            if (WrappedObject == null)
            {
                return;
            }

            WrappedObject.SetState_CellAlignment(value);
            WrappedObject.SetState_HeaderAlignment(value);
        }

        /// <summary>
        /// A width of 0 stands for autosize in both directions. The getter shows 0 for an autosized
        /// column, and setting a value that computes to 0 turns autosize on.
        /// </summary>
        public SmartNumericValue<int> Width
        {
            get
            {
                if (WrappedObject == null)
                {
                    return 0;
                }

                bool autoSize = WrappedObject.GetState_Autosize();
                return autoSize ? 0 : WrappedObject.GetState_Width();
            }
            set
            {
                if (WrappedObject != null && !Equals(Width, value))
                {
                    // A calculated entry is given the current width as its parameter; e.g. with
                    // the current width at 100, an entry meaning "+50" computes to 150, which
                    // turns autosize off and sets the width to 150.
                    if (value.IsCalculated)
                        value.SetNumericParam( (int)Width );
                    int comptuedValue = (int)value.Compute();
                    if (comptuedValue == 0)
                        InvokeDomainMethod(() => WrappedObject.SetState_Autosize(true));
                    else
                    {
                        InvokeDomainMethod(() =>
                                {
                                    WrappedObject.SetState_Autosize(false);
                                    WrappedObject.SetState_Width(comptuedValue);
                                }
                            );
                    }
                }
                // Raised even when the column is missing or the value was unchanged.
                NotifyPropertyChanged(nameof(Width));
            }
        }

        public bool CanMoveUp => this.WrappedObject?.CanMoveUp() ?? false;

        public bool CanMoveDown => this.WrappedObject?.CanMoveDown() ?? false;

        public void MoveUp()
        {
            InvokeDomainMethod(() => this.WrappedObject?.MoveUp());
        }

        public void MoveDown()
        {
            InvokeDomainMethod(() => this.WrappedObject?.MoveDown());
        }

        public bool CanHide => this.WrappedObject?.CanHide() ?? false;

        public bool CanShow => this.WrappedObject?.CanShow() ?? false;

        public bool IsVisible
        {
            get { return WrappedObject?.GetState_Visible() ?? false; }
            set
            {
                if (WrappedObject != null)
                {
                    InvokeDomainMethod(() => WrappedObject.SetState_Visible(value));
                    NotifyPropertyChanged(nameof(IsVisible));
                }
            }
        }

        /// <summary>
        /// Created on first use and cached.
        /// </summary>
        public ICommand ChangeAlignCommand => changeAlignCommand ?? (changeAlignCommand = new Melnotro.Controls.Wpf.SimpleCommand( ()=>ChangeAlign()));

        /// <summary>
        /// Cycles left to center to right and back to left; any other alignment restarts at left.
        /// </summary>
        private TTextAlignment NextAlign()
        {
            switch (this.CellAlignment)
            {
                case TTextAlignment.eLeftAlign:
                    return TTextAlignment.eCenterAlign;
                case TTextAlignment.eCenterAlign:
                    return TTextAlignment.eRightAlign;
                case TTextAlignment.eRightAlign:
                    return TTextAlignment.eLeftAlign;
                default:
                    return TTextAlignment.eLeftAlign;
            }
        }
        /// <summary>
        /// The explicit notification also fires when no column is wrapped and the setter did
        /// nothing.
        /// </summary>
        private void ChangeAlign()
        {
            CellAlignment = NextAlign();
            NotifyPropertyChanged(nameof(CellAlignment));
        }

        /// <summary>
        /// Menu item state: the check mirrors column visibility, and the item is enabled only when
        /// the column can be shown or hidden.
        /// </summary>
        public bool IsCheckable => true;
        public bool IsChecked => IsVisible;
        public bool IsEnabled => CanShow || CanHide;

        #region INotifyObject Members
        /// <summary>
        /// CanShow, CanHide, IsChecked and IsEnabled are not raised here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Caption));
            NotifyPropertyChanged(nameof(CellAlignment));
            NotifyPropertyChanged(nameof(Width));
            NotifyPropertyChanged(nameof(IsVisible));
            NotifyPropertyChanged(nameof(CanMoveUp));
            NotifyPropertyChanged(nameof(CanMoveDown));
        }
        #endregion

        /// <summary>
        /// Returns null when no column is wrapped.
        /// </summary>
        public override string ToString() => Caption;
    }
}
