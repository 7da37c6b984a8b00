using System;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels.SelectionFilter;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// What the PCB property rows of one panel share: the document kind, how the panel was opened,
    /// the lock state of the selection, the update strategy every row writes through, and the state
    /// kept across selections (expanded pad and via stack layers, the layer stack table's column).
    /// </summary>
    internal class PcbPropertiesSharedData : IPropertiesSharedDataEx, ISelectionAwarePropertiesSharedData
    {
        private readonly PcbComponentDataLoaderFactory componentDataLoaderFactory;
        private readonly PcbReuseBlockDataLoaderFactory reuseBlockDataLoaderFactory;

        public PcbPropertiesSharedData(string documentKind, IAnalyticsService analyticsService,
            PcbComponentDataLoaderFactory componentDataLoaderFactory, PcbReuseBlockDataLoaderFactory reuseBlockDataLoaderFactory,
            LengthValueConverter lengthFormatter)
        {
            this.componentDataLoaderFactory = componentDataLoaderFactory;
            this.reuseBlockDataLoaderFactory = reuseBlockDataLoaderFactory;
            DocumentKind = documentKind;
            AnalyticsService = analyticsService;
            LengthFormatter = lengthFormatter;
            UpdateStrategy = new PcbPrimitiveGroupUpdateStrategy(analyticsService);
        }

        public string DocumentKind { get; }

        public IAnalyticsService AnalyticsService { get; }

        public LengthValueConverter LengthFormatter { get; }

        public IUpdateStrategy UpdateStrategy { get; }

        public PropertiesPanelDisplayMode DisplayMode { get; set; }

        /// <summary>The selection filter's state, shared by the document rows that show it.</summary>
        public SelectionFilterSharedViewModel SelectionFilterSharedViewModel { get; } = new SelectionFilterSharedViewModel();

        public bool IsPlacing { get; set; }

        public bool IsLockPrimitive { get; set; }

        public bool IsLockPrimitiveByComponent { get; set; }

        public bool IsLockPrimitiveByReuseBlock { get; set; }

        /// <summary>
        /// The scope edits are reported under (the selected object types); the update strategy
        /// reports with it.
        /// </summary>
        public string CurrentScope
        {
            get => UpdateStrategy.CurrentScope;
            set => UpdateStrategy.CurrentScope = value;
        }

        /// <summary>The vault data of the selected components, loading in the background; null when none is selected.</summary>
        public PcbComponentDataLoader ComponentVaultDataLoader { get; private set; }

        /// <summary>The vault data of the reuse blocks the selected components come from; null when no component is selected.</summary>
        public PcbReuseBlockDataLoader ReuseBlockDataLoader { get; private set; }

        /// <summary>
        /// Starts loading the vault data of the selected components before their rows are created.
        /// </summary>
        public void SetSelection(IDataObject[] selection)
        {
            var components = selection.OfType<PcbComponentDataObject>().ToArray();
            ComponentVaultDataLoader = components.Length == 0 ? null : componentDataLoaderFactory?.Create(components);
            ReuseBlockDataLoader = components.Length == 0 ? null : reuseBlockDataLoaderFactory?.Create(components);
            _ = ComponentVaultDataLoader?.LoadAsync();
            _ = ReuseBlockDataLoader?.LoadAsync();

            // The grids, guides and snapping targets belong to one board; a new board gets them anew.
            var document = selection.OfType<PcbBaseDocumentDataObject>().FirstOrDefault();
            var board = document?.CurrentBoard;
            if (board != null && !ReferenceEquals(board, documentBoard))
            {
                documentBoard = board;
                PcbDocumentGridDataViewModel = new PcbDocumentGridDataViewModel(document, LengthFormatter);
                healthCheckViewModel?.Dispose();
                healthCheckViewModel = null;
                healthCheckDocument = document;
            }
        }

        private HealthCheckViewModel healthCheckViewModel;
        private PcbBaseDocumentDataObject healthCheckDocument;

        /// <summary>
        /// The selected board's health check, shared by its categories and issues rows; made when
        /// first asked for, null until a board is selected. A fix runs its primitive work as one
        /// group update of the board document.
        /// </summary>
        public HealthCheckViewModel HealthCheckViewModel =>
            healthCheckViewModel ??= healthCheckDocument?.CurrentBoard == null ? null :
                new HealthCheckViewModel(healthCheckDocument.CurrentBoard, primitivesProcessing =>
                {
                    healthCheckDocument.BeginGroupUpdate();
                    primitivesProcessing.Invoke();
                    healthCheckDocument.EndGroupUpdate();
                }, AnalyticsService);

        private object documentBoard;

        /// <summary>The selected board document's grids, guides and snapping targets; null until a board is selected.</summary>
        public PcbDocumentGridDataViewModel PcbDocumentGridDataViewModel { get; private set; }

        /// <summary>The pad stack layer whose row is expanded; kept while the selection changes.</summary>
        public uint? ExpandedPadStackLayerId { get; set; }

        /// <summary>The via stack layer whose row is expanded; kept while the selection changes.</summary>
        public uint? ExpandedViaStackLayerId { get; set; }

        public int LayerStackTableCurrentColumnIndex { get; set; }

        /// <summary>Asks the panel to read all its property rows again.</summary>
        public event Action UpdatePropertiesRequested;

        /// <summary>Asks the panel to build its rows again for the same selection.</summary>
        public event Action UpdateAllRequested;

        /// <summary>Asks the panel to read its notification messages again.</summary>
        public event Action UpdateNotificationMessagesRequested;

        public void InvokeUpdateProperties() => UpdatePropertiesRequested?.Invoke();

        public void InvokeUpdateAll() => UpdateAllRequested?.Invoke();

        public void InvokeUpdateNotificationMessages() => UpdateNotificationMessagesRequested?.Invoke();
    }
}
