/*
 * View model for the board document. Like the 3D board view model, it has lazily built commands
 * that open host tools and panels, each timed, and a lazily built health-check view model. On top
 * of that it derives board width and height from the outline's bounding rectangle. It also
 * forwards polygon name template and designator display mode to the data objects, with guards
 * against re-entrant sets. Most remaining properties are fetched by name from the data objects on
 * every read and fall back to null, zero or an empty rectangle when none are attached. Reload
 * re-announces the computed dimensions, restarts the primitive count and reloads the health check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public class PcbBoardViewModel : PcbBaseDocumentViewModel
    {
        /// <summary>
        /// The helper service opens the layer stack dialog; the analytics service goes to the
        /// health-check view model.
        /// </summary>
        private readonly IPcbHelperService pcbHelperService;
        private readonly IAnalyticsService analyticsService;

        public PcbBoardViewModel(IPcbHelperService pcbHelperService, IAnalyticsService analyticsService,
            INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
            this.pcbHelperService = pcbHelperService;
            this.analyticsService = analyticsService;
        }

        /// <summary>
        /// The only associated behavior type is PcbBoardBehavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(PcbBoardBehavior) };
        }

        /// <summary>
        /// Computed from the outline's bounding rectangle on each read: x1 = 1000 and x2 = 51000
        /// give 50000. With no data objects the rectangle is default, so the width is 0.
        /// </summary>
        public int BoardWidth => BoardOutlineBoundingRectangle.x2 - BoardOutlineBoundingRectangle.x1;

        /// <summary>
        /// Same derivation on the y axis; nothing else raises its change notification, so OnReload
        /// does.
        /// </summary>
        public int BoardHight => BoardOutlineBoundingRectangle.y2 - BoardOutlineBoundingRectangle.y1;

        /// <summary>
        /// Each command is built on first access and then reused.
        /// </summary>
        private System.Windows.Input.ICommand reportCommand;
        private System.Windows.Input.ICommand counterDetailsCommand;
        private System.Windows.Input.ICommand componentsDetailsCommand;
        private System.Windows.Input.ICommand layersDetailsCommand;
        private System.Windows.Input.ICommand polygonsDetailsCommand;
        private System.Windows.Input.ICommand netsDetailsCommand;

        public System.Windows.Input.ICommand ReportCommand =>
            reportCommand ?? (reportCommand = new Melnotro.Controls.Wpf.RelayCommand<object>(ShowReport));

        /// <summary>
        /// The command parameter becomes the panel ID passed to ShowPanel.
        /// </summary>
        public System.Windows.Input.ICommand CounterDetailsCommand =>
            counterDetailsCommand ?? (counterDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>(ShowPanel));

        public System.Windows.Input.ICommand ComponentsDetailsCommand =>
            componentsDetailsCommand ?? (componentsDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>((arg) =>
            {
                ShowPcbNavigator(PCBInterfaces.TPanelMode.PanelMode_Components);
            }));

        public System.Windows.Input.ICommand LayersDetailsCommand =>
            layersDetailsCommand ?? (layersDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>((arg) =>
            {
                ShowLayerStack();
            }));

        public System.Windows.Input.ICommand PolygonsDetailsCommand =>
            polygonsDetailsCommand ?? (polygonsDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>((arg) =>
            {
                ShowPolygons();
            }));

        public System.Windows.Input.ICommand NetsDetailsCommand =>
            netsDetailsCommand ?? (netsDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>((arg) =>
            {
                ShowPcbNavigator(PCBInterfaces.TPanelMode.PanelMode_Nets);
            }));

        /// <summary>
        /// Set only by the getter below and never cleared in this class.
        /// </summary>
        private HealthCheckViewModel healthCheckViewModel;

        /// <summary>
        /// Once a read sees the monitor disabled, this stays true, and every read with the monitor
        /// enabled returns null.
        /// </summary>
        private bool isHealthCheckInitiallyDisabled = false;

        public HealthCheckViewModel HealthCheckViewModel
        {
            get
            {
                // Monitor disabled: record it and return the cached view model, null unless one
                // was built earlier while enabled.
                if (!PcbHelper.IsEnabledHealthCheckMonitor())
                {
                    isHealthCheckInitiallyDisabled = true;

                    return healthCheckViewModel;
                }
                else
                {
                    if (isHealthCheckInitiallyDisabled)
                    {
                        return null;
                    }
                }

                var board = GetBoard();
                // A null board, or one whose object address is zero, builds nothing; since nothing
                // is cached, the next read retries.
                if (board == null || board.I_ObjectAddress() == IntPtr.Zero)
                {
                    return null;
                }

                if (healthCheckViewModel != null)
                {
                    return healthCheckViewModel;
                }

                // The callback brackets a batch of primitive changes with
                // BeginGroupUpdate/EndGroupUpdate on the first data object; with no data object
                // the batch is skipped entirely.
                healthCheckViewModel = new HealthCheckViewModel(board, (primitivesProcessing) =>
                {
                    PcbBoardDataObject activeDataObject = DataObjects?.FirstOrDefault();
                    if (activeDataObject != null)
                    {
                        activeDataObject.BeginGroupUpdate();
                        primitivesProcessing.Invoke();
                        activeDataObject.EndGroupUpdate();
                    }
                }, analyticsService);

                return healthCheckViewModel;
            }
        }

        protected override void OnReload()
        {
            base.OnReload();
            // BoardWidth and BoardHight are computed getters without setters, so the reload
            // announces them explicitly for bindings to re-read.
            OnPropertyChanged(nameof(BoardWidth));
            OnPropertyChanged(nameof(BoardHight));

            // The count task is not awaited, since GetAwaiter does not block; the health check
            // reload below may build the view model on its first read.
            PrimitiveCounter?.CountPrimitivesAsync().GetAwaiter();
            HealthCheckViewModel?.Reload();
        }

        private void ShowPolygons()
        {
            // Timing is stopped in finally, so it is recorded whether or not the posted command
            // throws.
            var stopwatch = StartRecordTime();
            try
            {
                // An empty parameter string is passed by reference to the router call.
                string s = "";
                DXP.Utils.MessageRouterPostCommandToModule("PCB:RunPolygonManager", ref s, DXP.GlobalVars.Client.GetCurrentView());
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(PolygonsDetailsCommand));
            }
        }

        private void ShowLayerStack()
        {
            var stopwatch = StartRecordTime();
            try
            {
                pcbHelperService.OpenLayerStackManagerDialog(null);
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(LayersDetailsCommand));
            }
        }

        private void ShowReport(object arg)
        {
            var stopwatch = StartRecordTime();
            try
            {
                string s = "";
                DXP.Utils.MessageRouterPostCommandToModule("PCB:ReportBoardSpecs", ref s, DXP.GlobalVars.Client.GetCurrentView());
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(ReportCommand));
            }
        }

        private void ShowPanel(object arg)
        {
            var stopwatch = StartRecordTime();
            try
            {
                // For arg "PCBNavigator" the posted string is
                // ObjectKind=Panel|Action=Show|ID=PCBNavigator.
                var s = $"ObjectKind=Panel|Action=Show|ID={arg}";
                DXP.Utils.MessageRouterPostCommandToModule("Client:CustomizeResources", ref s, DXP.GlobalVars.Client.GetCurrentView());
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(ReportCommand));
            }
        }

        private void ShowPcbNavigator(PCBInterfaces.TPanelMode panelMode)
        {
            var stopwatch = StartRecordTime();
            try
            {
                // Shows the navigator panel first; ShowPanel opens its own nested timing span.
                ShowPanel("PCBNavigator");

                var view = DXP.GlobalVars.Client.GetCurrentView();
                // No current view, no owner document, or a view that is not the navigator
                // interface ends the method without setting a mode.
                if (view?.GetOwnerDocument()?.GetViewByName("PCBNavigator") is not PCBInterfaces.IPCBNavigatorInterface pcbNavigator)
                {
                    return;
                }

                pcbNavigator.SetState_PanelMode(panelMode);
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(ReportCommand));
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbBoardDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<PcbBoardDataObject> DataObjects
        {
            get
            {
                IEnumerable<IDataObject> dataObjects = this.DataObjectsInternal;
                // The cast is deferred, so a wrong element type surfaces only when the sequence is
                // enumerated.
                return dataObjects == null ? null : dataObjects.Cast<PcbBoardDataObject>();
            }
            set
            {
                // Same collection instance: no assignment and no change notification.
                if (this.DataObjectsInternal == value)
                {
                    return;
                }

                this.DataObjectsInternal = value;
                this.OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Board"; }
        }

        /// <summary>
        /// Refreshes polygon names on the first data object only; nothing happens when there are
        /// none.
        /// </summary>
        private void OnPolygonNameTemplateChanged()
        {
            DataObjects?.FirstOrDefault()?.UpdatePolygonsNames();
        }

        /// <summary>
        /// Re-entrancy guard: a set that arrives while SetPolygonNameTemplate is running, for
        /// example from a binding reacting to its change notification, is ignored.
        /// </summary>
        private bool supressPolygonNameTemplate = false;

        public RT_PCB.TPolygonNameTemplates PolygonNameTemplate
        {
            get => GetPolygonNameTemplate();
            set
            {
                if (!supressPolygonNameTemplate)
                {
                    try
                    {
                        // The flag is cleared in finally, so an exception from the set cannot
                        // leave later sets blocked.
                        supressPolygonNameTemplate = true;
                        SetPolygonNameTemplate(value);
                    }
                    finally
                    {
                        supressPolygonNameTemplate = false;
                    }
                    // Runs only for the outer set and after the guard is cleared; if
                    // SetPolygonNameTemplate throws, the exception propagates and this call is
                    // skipped.
                    OnPolygonNameTemplateChanged();
                }
            }
        }

        /// <summary>
        /// Same guard as for the polygon name template, but with no follow-up action after the set.
        /// </summary>
        private bool supressDesignatorDisplayMode = false;

        public RT_PCB.TDesignatorDisplayMode DesignatorDisplayMode
        {
            get => GetDesignatorDisplayMode();
            set
            {
                if (!supressDesignatorDisplayMode)
                {
                    try
                    {
                        supressDesignatorDisplayMode = true;
                        SetDesignatorDisplayMode(value);
                    }
                    finally
                    {
                        supressDesignatorDisplayMode = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fetched from the data objects on every read; the width and height above each read it
        /// again.
        /// </summary>
        public Basic.TCoordRect BoardOutlineBoundingRectangle => GetBoardOutlineBoundingRectangle();

        public PcbSelectionFilter SelectionFilter => GetSelectionFilter();

        public PcbBoardPrimitiveCounterWrapper PrimitiveCounter => GetPrimitiveCounter();

        public PcbCursorSnapOptionsWrapper CursorSnapOptions => GetCursorSnapOptions();

        public PcbSketchesGridManagerWrapper SketchesGridManager => GetSketchesGridManager();

        public PcbGridManagerWrapper GridManager => GetGridManager();

        public PcbSheetWrapper PcbSheet => GetPcbSheet();

        [ConverterType("AreaConverter")]
        public double Area => GetArea();

        [ConverterType("AreaConverter")]
        public double ComponentsArea => GetComponentsArea();

        [ConverterType("DoublePercentageConverter")]
        public double Density => GetDensity();

        /// <summary>
        /// Without data objects the enum's zero value is returned instead of reading by name.
        /// </summary>
        private RT_PCB.TPolygonNameTemplates GetPolygonNameTemplate()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0;
            }

            // Unboxes the value read under the property's own name; the stored object must be of
            // this enum type.
            return (RT_PCB.TPolygonNameTemplates)this.GetDataObjectPropertyValue(nameof(PolygonNameTemplate));
        }

        /// <summary>
        /// Writes through to the data objects and then raises the change notification. That
        /// notification reaches the guarded setter above, which is why the guard exists.
        /// </summary>
        private void SetPolygonNameTemplate(RT_PCB.TPolygonNameTemplates newValue)
        {
            this.SetDataObjectPropertyValue(nameof(PolygonNameTemplate), newValue);
            OnPropertyChanged(nameof(PolygonNameTemplate));
        }

        private RT_PCB.TDesignatorDisplayMode GetDesignatorDisplayMode()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0;
            }

            return (RT_PCB.TDesignatorDisplayMode)this.GetDataObjectPropertyValue(nameof(DesignatorDisplayMode));
        }

        /// <summary>
        /// Same write-then-notify order as SetPolygonNameTemplate.
        /// </summary>
        private void SetDesignatorDisplayMode(RT_PCB.TDesignatorDisplayMode newValue)
        {
            this.SetDataObjectPropertyValue(nameof(DesignatorDisplayMode), newValue);
            OnPropertyChanged(nameof(DesignatorDisplayMode));
        }

        private Basic.TCoordRect GetBoardOutlineBoundingRectangle()
        {
            if (this.DataObjectsInternal == null)
            {
                // A default rectangle, so BoardWidth and BoardHight come out as 0.
                return new Basic.TCoordRect();
            }

            return (Basic.TCoordRect)this.GetDataObjectPropertyValue(nameof(BoardOutlineBoundingRectangle));
        }

        private PcbSelectionFilter GetSelectionFilter()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbSelectionFilter)this.GetDataObjectPropertyValue(nameof(SelectionFilter));
        }

        private PcbBoardPrimitiveCounterWrapper GetPrimitiveCounter()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbBoardPrimitiveCounterWrapper)this.GetDataObjectPropertyValue(nameof(PrimitiveCounter));
        }

        private PcbCursorSnapOptionsWrapper GetCursorSnapOptions()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbCursorSnapOptionsWrapper)this.GetDataObjectPropertyValue(nameof(CursorSnapOptions));
        }

        private PcbSketchesGridManagerWrapper GetSketchesGridManager()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbSketchesGridManagerWrapper)this.GetDataObjectPropertyValue(nameof(SketchesGridManager));
        }

        private PcbGridManagerWrapper GetGridManager()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbGridManagerWrapper)this.GetDataObjectPropertyValue(nameof(GridManager));
        }

        private PcbSheetWrapper GetPcbSheet()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbSheetWrapper)this.GetDataObjectPropertyValue(nameof(PcbSheet));
        }

        /// <summary>
        /// Area, ComponentsArea and Density return 0.0 without data objects; otherwise the (double)
        /// cast unboxes, so the stored value must be a boxed double.
        /// </summary>
        private double GetArea()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0.0;
            }

            return (double)this.GetDataObjectPropertyValue(nameof(Area));
        }

        private double GetComponentsArea()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0.0;
            }

            return (double)this.GetDataObjectPropertyValue(nameof(ComponentsArea));
        }

        private double GetDensity()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0.0;
            }

            return (double)this.GetDataObjectPropertyValue(nameof(Density));
        }
    }
}
