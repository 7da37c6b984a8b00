/*
 * Supplies the property toolbar for the active document. Initialize builds one toolbar view model
 * for schematic documents and one for schematic libraries, both bound to the given property
 * provider, and runs the data-storage initialization. GetToolBar then hands out one of those same
 * instances, re-initialized with the document, and RaiseScopeChangedNotification forwards scope
 * changes to them. Initialize must run before the other two methods, since they use the view
 * models it creates.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Dxp.Interfaces;

using DevExpress.Mvvm.Native;

using InteractiveProperties.Providers.SCH.Contracts;
using InteractiveProperties.Providers.SCH.Views.NewWorkflow;

using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchViewProvider : ISchViewProvider
    {
        private readonly IColorService colorService;
        private readonly IEventAggregator eventAggregator;
        private readonly IHostingInteractionService hostingInteraction;
        private readonly INavigationSchService navigationSchService;
        private readonly IVaultHelperService vaultHelperService;

        /// <summary>
        /// Created in Initialize and reused for every later document of the matching kind.
        /// </summary>
        private SchSelectionDocumentToolBarViewModel documentSelectionViewModel;
        private SchSelectionLibraryTooBarViewModel librarySelectionViewModel;

        public SchViewProvider(IColorService colorService,
                               IEventAggregator eventAggregator,
                               IHostingInteractionService hostingInteraction,
                               INavigationSchService navigationSchService,
                               IVaultHelperService vaultHelperService)
        {
            this.colorService = colorService;
            this.eventAggregator = eventAggregator;
            this.hostingInteraction = hostingInteraction;
            this.navigationSchService = navigationSchService;
            this.vaultHelperService = vaultHelperService;
        }

        public void Initialize(ISchPropertyProvider schPropertyProvider)
        {
            documentSelectionViewModel = new SchSelectionDocumentToolBarViewModel(eventAggregator, hostingInteraction, schPropertyProvider);
            librarySelectionViewModel = new SchSelectionLibraryTooBarViewModel(eventAggregator, schPropertyProvider);

            var initializer = new Initializer(colorService, navigationSchService, vaultHelperService);

            initializer.InitializeDataStorage();
        }


        public BaseToolBarViewModel GetToolBar(IServerDocument document)
        {
            // A null document gives a null kind, which matches neither string, so no toolbar is
            // returned.
            var documentType = document?.GetKind();
            // The comparison is ordinal and case-sensitive, so only the exact kinds "SCH" and
            // "SCHLIB" select a toolbar.
            if (string.Equals(documentType, "SCH"))
            {
                documentSelectionViewModel.Initialize(document);
                return documentSelectionViewModel;
            }

            if (string.Equals(documentType, "SCHLIB"))
            {
                librarySelectionViewModel.Initialize(document);
                return librarySelectionViewModel;
            }

            return null;
        }

        /// <summary>
        /// The two flags are independent; the second one notifies the library toolbar, and with
        /// both false nothing is raised.
        /// </summary>
        public void RaiseScopeChangedNotification(bool updateDocumentSelectionScope = false, bool updateComponentSelectionScope = false)
        {
            if (updateDocumentSelectionScope)
            {
                documentSelectionViewModel.RaiseScopeChangedNotification();
            }

            if (updateComponentSelectionScope)
            {
                librarySelectionViewModel.RaiseScopeChangedNotification();
            }
        }
    }
}
