/*
 * View model for a board shown in 3D. It exposes commands that open host tools and panels, some
 * through posted message-router commands and one through the helper service, and times each action
 * with StartRecordTime/StopRecordTime. It lazily builds one health-check view model tied to the
 * current board. That view model's primitive edits are batched as a group update on the first data
 * object. On reload it restarts the primitive count and reloads the health check. Wrapper
 * properties are read from the attached data objects and are null when none are attached.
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
    public class PcbBoard3DViewModel : PcbBaseDocumentViewModel
    {
        /// <summary>
        /// Both are injected through the constructor: the helper service opens the layer stack
        /// dialog, and the analytics service is handed on to the health-check view model.
        /// </summary>
        private readonly IPcbHelperService pcbHelperService;
        private readonly IAnalyticsService analyticsService;

        public PcbBoard3DViewModel(IPcbHelperService pcbHelperService, IAnalyticsService analyticsService,
            INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
            this.pcbHelperService = pcbHelperService;
            this.analyticsService = analyticsService;
        }

        /// <summary>
        /// The list holds a single behavior type, PcbBoardBehavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(PcbBoardBehavior) };
        }

        /// <summary>
        /// Backing fields for the commands below; each command is built on the first read of its
        /// property and reused afterwards, so bindings always see the same instance.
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
        /// The command parameter is passed unchanged to ShowPanel, where it becomes the ID in the
        /// posted string.
        /// </summary>
        public System.Windows.Input.ICommand CounterDetailsCommand =>
            counterDetailsCommand ?? (counterDetailsCommand = new Melnotro.Controls.Wpf.RelayCommand<object>(ShowPanel));

        /// <summary>
        /// The components and nets commands ignore their argument and differ only in the navigator
        /// mode they select.
        /// </summary>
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
        /// Assigned only by the getter below and never cleared in this class, so once built the
        /// same instance keeps being returned while the monitor is enabled.
        /// </summary>
        private HealthCheckViewModel healthCheckViewModel;

        /// <summary>
        /// Sticky flag: set on any read that finds the monitor disabled and never reset here, so
        /// later reads with the monitor enabled return null.
        /// </summary>
        private bool isHealthCheckInitiallyDisabled = false;

        public HealthCheckViewModel HealthCheckViewModel
        {
            get
            {
                // Disabled monitor: remember it and return whatever is cached, which is null
                // unless an earlier read built the view model while the monitor was enabled.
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
                // A board whose object address is zero counts as absent: nothing is built or
                // cached, so a later read tries again.
                if (board == null || board.I_ObjectAddress() == IntPtr.Zero)
                {
                    return null;
                }

                if (healthCheckViewModel != null)
                {
                    return healthCheckViewModel;
                }

                // The callback runs a batch of primitive changes between BeginGroupUpdate and
                // EndGroupUpdate on the first data object; with no data object the batch is not
                // run at all.
                healthCheckViewModel = new HealthCheckViewModel(board, (primitivesProcessing) =>
                {
                    PcbBoard3DDataObject activeDataObject = DataObjects?.FirstOrDefault();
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
            // GetAwaiter is taken on the returned task but never waited on, so counting continues
            // after OnReload returns; a null counter (no data objects) skips it.
            PrimitiveCounter?.CountPrimitivesAsync().GetAwaiter();
            // Reading the property here can build the health-check view model for the first time,
            // subject to the monitor and board checks above.
            HealthCheckViewModel?.Reload();
        }

        private void ShowPolygons()
        {
            // The timing span is closed in finally, so a time is recorded even when posting the
            // command throws.
            var stopwatch = StartRecordTime();
            try
            {
                // An empty parameter string is passed; the router call takes it by reference.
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
                // Opens the layer stack dialog through the helper service, passing null as its
                // argument.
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
                // For arg "PCBNavigator" this posts ObjectKind=Panel|Action=Show|ID=PCBNavigator;
                // a null arg interpolates to an empty ID.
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
                // The panel is shown before the lookup below, and ShowPanel records its own timing
                // span nested inside this one.
                ShowPanel("PCBNavigator");

                var view = DXP.GlobalVars.Client.GetCurrentView();
                // Returns quietly when there is no current view or owner document, or when the
                // named view does not implement the navigator interface; the finally block still
                // stops the timer.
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
            get { return typeof(PcbBoard3DDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<PcbBoard3DDataObject> DataObjects
        {
            get
            {
                // Cast is lazy: an element that is not a PcbBoard3DDataObject throws
                // InvalidCastException only when enumerated, for example by FirstOrDefault in the
                // health-check callback.
                IEnumerable<IDataObject> dataObjects = this.DataObjectsInternal;
                return dataObjects == null ? null : dataObjects.Cast<PcbBoard3DDataObject>();
            }
            set
            {
                // Reference comparison, so assigning the same collection again raises no change
                // notification.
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
            get { return "Board 3D"; }
        }

        /// <summary>
        /// These wrappers are fetched again on every read rather than cached here.
        /// </summary>
        public PcbSelectionFilter SelectionFilter => GetSelectionFilter();

        public PcbBoardPrimitiveCounterWrapper PrimitiveCounter => GetPrimitiveCounter();

        public PcbSketchesGridManagerWrapper SketchesGridManager => GetSketchesGridManager();

        private PcbSelectionFilter GetSelectionFilter()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            // The value is read by the property's own name, so renaming SelectionFilter changes
            // the key passed to GetDataObjectPropertyValue.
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

        private PcbSketchesGridManagerWrapper GetSketchesGridManager()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }

            return (PcbSketchesGridManagerWrapper)this.GetDataObjectPropertyValue(nameof(SketchesGridManager));
        }
    }
}
