/*
 * Hands out the selection toolbar view model for a server document and starts the PCB data
 * storage. The constructor only stores the injected services. Initialize must run before
 * GetToolBar, because it creates the two toolbar instances that GetToolBar returns and passes the
 * services to NewWorkflow.Initializer. One toolbar serves PCB documents and the other PCB library
 * documents, so each kind keeps its own instance.
 */
using System;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    internal class PcbViewProvider : IPcbViewProvider
    {
        private readonly IAnalyticsService analyticsService;
        private readonly IColorService colorService;
        private readonly IEventAggregator eventAggregator;
        private readonly INavigationPcbService navigationPcbService;
        private readonly IPcbHelperService pcbHelperService;
        private readonly ISettingsService settingsService;
        private readonly IVaultHelperService vaultHelperService;
        private readonly IViewRepresentationService viewRepresentationService;

        /// <summary>
        /// Both toolbar fields are null until Initialize runs, and calling Initialize again
        /// replaces them.
        /// </summary>
        private PcbSelectionToolBarViewModel pcbDocumentToolBarViewModel;
        private PcbSelectionToolBarViewModel pcbLibraryToolBarViewModel;

        public PcbViewProvider(IAnalyticsService analyticsService,
            IColorService colorService,
            IEventAggregator eventAggregator,
            INavigationPcbService navigationPcbService,
            IPcbHelperService pcbHelperService,
            ISettingsService settingsService,
            IVaultHelperService vaultHelperService,
            IViewRepresentationService viewRepresentationService)
        {
            this.analyticsService = analyticsService;
            this.colorService = colorService;
            this.eventAggregator = eventAggregator;
            this.navigationPcbService = navigationPcbService;
            this.pcbHelperService = pcbHelperService;
            this.settingsService = settingsService;
            this.vaultHelperService = vaultHelperService;
            this.viewRepresentationService = viewRepresentationService;
        }

        public BaseToolBarViewModel GetToolBar(RT_ClientServerInterface.IServerDocument document)
        {
            // A null document gives a null kind and therefore a null result. string.Equals is
            // ordinal and case-sensitive: "PCB" selects the document toolbar, while "pcb" or any
            // other kind returns null.
            var kind = document?.GetKind();
            if (string.Equals(kind, "PCB"))
            {
                // The same instance is re-initialized with each new document before being
                // returned, so every caller shares it.
                pcbDocumentToolBarViewModel.Initialize(document);
                return pcbDocumentToolBarViewModel;
            }
            if (string.Equals(kind, "PCBLIB"))
            {
                pcbLibraryToolBarViewModel.Initialize(document);
                return pcbLibraryToolBarViewModel;
            }
            return null;
        }

        public void Initialize(IPcbPropertyProvider propertyProvider)
        {
            pcbDocumentToolBarViewModel = new PcbSelectionToolBarViewModel(eventAggregator, propertyProvider);
            pcbLibraryToolBarViewModel = new PcbSelectionToolBarViewModel(eventAggregator, propertyProvider);


            // The initializer object is used only for its InitializeDataStorage call and is not
            // stored.
            new NewWorkflow.Initializer(analyticsService, colorService, navigationPcbService, pcbHelperService, settingsService, vaultHelperService, viewRepresentationService)
                .InitializeDataStorage();
        }
    }
}
