using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Server.Implementation.UI;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using BaseViewModel = Melnotro.Designer.InteractiveProperties.Views.BaseViewModel;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using Melnotro.OptionsPages.Service;
using DXP;
using RT_ClientServerInterface;
using RT_LoggerInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Views
{
    /// <summary>
    /// Shows a document's selection, placed object or running process in the document's panel or
    /// in a dialog, and keeps the shown view in step with the document while it is edited.
    /// </summary>
    internal class ViewRepresentationService : IViewRepresentationService
    {
        private static ILogger newWorkflowLogger;

        private readonly IDependencyContainer dependencyContainer;
        private readonly IContentManagementService contentManagementService;
        private readonly IViewModelService viewModelService;
        private readonly IPropertyProviderManager propertyProviderManager;

        // Counters are kept per document, so nested begin/end pairs end only on the last end.
        private readonly Dictionary<IServerDocument, int> updatingDocuments = new Dictionary<IServerDocument, int>();
        private readonly Dictionary<IServerDocument, int> batchUpdatingDocuments = new Dictionary<IServerDocument, int>();
        private readonly HashSet<IServerDocument> draggingDocuments = new HashSet<IServerDocument>();

        // The classic view's host of each panel form, and the document the form showed last; kept
        // under the base types, so the service loads where the WPF hosting assemblies don't.
        private readonly Dictionary<ServerPanelForm, System.Windows.Forms.Control> elementHosts = new Dictionary<ServerPanelForm, System.Windows.Forms.Control>();
        private readonly Dictionary<ServerPanelForm, IServerDocument> formDocuments = new Dictionary<ServerPanelForm, IServerDocument>();

        public ViewRepresentationService(IDependencyContainer dependencyContainer, IContentManagementService contentManagementService,
            IViewModelService viewModelService, IPropertyProviderManager propertyProviderManager)
        {
            this.dependencyContainer = dependencyContainer;
            this.contentManagementService = contentManagementService;
            this.viewModelService = viewModelService;
            this.propertyProviderManager = propertyProviderManager;
        }

        /// <summary>
        /// The log the new workflow's main views write to, made from the host's log manager on first use.
        /// </summary>
        public static ILogger NewWorkflowLogger =>
            newWorkflowLogger ??= GlobalVars.Client?.GetClientAPI()?.GetLogManager()?.CreateLogger("IPP.NewWorkflow");

        /// <summary>
        /// True while a plug-in's view models and resources are being registered.
        /// </summary>
        public bool IsWarmUpRunning { get; private set; }

        public void Initialize()
        {
            viewModelService.Initialize();
            AddResources(dependencyContainer.ResolveAll<IPropertyResourceProvider>());
        }

        public void RegisterPlugin(IEnumerable<IPropertyResourceProvider> propertyResourceProviders, IEnumerable<IViewModel> viewModels, IDependencyContainer pluginContainer)
        {
            IsWarmUpRunning = true;
            try
            {
                AddResources(propertyResourceProviders);
                viewModelService.AddPluginViewModels(viewModels, pluginContainer);
            }
            finally
            {
                IsWarmUpRunning = false;
            }
        }

        public void RegisterExternalViewModels(IEnumerable<IViewModel> viewModels)
        {
            viewModelService.AddPluginViewModels(viewModels, dependencyContainer);
        }

        /// <summary>
        /// The views' templates and styles go to the application's resources, where every panel finds them.
        /// </summary>
        private static void AddResources(IEnumerable<IPropertyResourceProvider> propertyResourceProviders)
        {
            var resources = Application.Current?.Resources;
            if (resources == null)
            {
                return;
            }

            foreach (var resourceProvider in propertyResourceProviders)
            {
                resources.MergedDictionaries.Add(resourceProvider.ExportResources());
            }
        }

        public void PresentContent(IServerDocument document)
        {
            var form = GetPanelForm(document);
            if (form == null)
            {
                return;
            }

            var newWorkflowAvailable = NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable();
            var content = contentManagementService.GetContentForDocument(document, newWorkflowAvailable, out var isPlacing, out _, out var isForNewWorkflow);
            Present(form, document, content, isPlacing, newWorkflowAvailable && isForNewWorkflow);
        }

        public void PresentViewForPrimitives(object[] primitives, IServerDocument document, bool updateView = true)
        {
            var form = GetPanelForm(document);
            if (form == null || !updateView)
            {
                return;
            }

            var dataObjects = primitives.Select(contentManagementService.GetDataObjectFromPrimitive).Where(o => o != null).ToList();
            var isForNewWorkflow = NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable()
                                   && DataStorage.Instance.IsSelectionSetForNewWorkflow(dataObjects);
            Present(form, document, dataObjects, false, isForNewWorkflow);
        }

        public void PresentViewForInteractiveProcess(IServerDocument document)
        {
            var process = contentManagementService.GetTopRunningProcess(document);
            var form = GetPanelForm(document);
            if (process == null || form == null)
            {
                return;
            }

            var isForNewWorkflow = NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable()
                                   && DataStorage.Instance.IsDefinedForNewWorkflow(process, document.GetKind());
            Present(form, document, new[] { process }, true, isForNewWorkflow);
        }

        private void Present(InteractivePropertiesPanelForm form, IServerDocument document, IReadOnlyList<IDataObject> dataObjects, bool isPlacing, bool isForNewWorkflow)
        {
            formDocuments[form] = document;
            if (isForNewWorkflow)
            {
                form.SetViewNewWorkflow(dataObjects.ToArray(), document.GetKind(), isPlacing, null, null, false);
                return;
            }

            // An empty selection is shown by the view model of the empty data object.
            IReadOnlyList<IDataObject> shown = dataObjects.Count > 0 ? dataObjects : new IDataObject[] { new EmptyDataObject() };
            var viewModel = viewModelService.GetViewModelForDataObjects(shown, document, isPlacing, null);
            viewModel.DataObjects = shown;

            if (!elementHosts.TryGetValue(form, out var host) || host is not IndexedElementHost elementHost)
            {
                elementHost = new IndexedElementHost();
                elementHosts[form] = elementHost;
            }

            PrepareElementHost(elementHost, viewModel);
            form.SetView(elementHost);
        }

        /// <summary>
        /// Each view model gets one view in the host, kept under its model id and shown again when
        /// the same kind of object is selected; the view's templates come from the resources.
        /// </summary>
        public void PrepareElementHost(ElementHost elementHost, IViewModel viewModel)
        {
            if (elementHost is not IViewHost viewHost)
            {
                return;
            }

            if (!viewHost.HasChild(viewModel.ModelId))
            {
                viewHost.AddChild(viewModel.ModelId, new ContentControl { Content = viewModel });
            }

            viewHost.ActivateChild(viewModel, true);
        }

        /// <summary>
        /// Shows a copy of the primitive in a modal dialog; the copy's changes go to the primitive
        /// only when the dialog is accepted.
        /// </summary>
        public void PresentDialogWindowForPrimitive(object primitive, IServerDocument document, Dictionary<string, string> viewSettings = null, DialogViewSettings windowSettings = null, Stopwatch stopwatch = null)
        {
            var dataObject = contentManagementService.GetDataObjectFromCopyOfPrimitive(primitive);
            if (dataObject == null)
            {
                return;
            }

            dataObject.DisplayMode = PropertiesPanelDisplayMode.DialogProperties;
            if (viewSettings != null)
            {
                contentManagementService.SetSettingsToDataObject(dataObject, viewSettings);
            }

            var viewModel = viewModelService.GetViewModelForDataObjects(new[] { dataObject });
            viewModel.DataObjects = new[] { dataObject };
            if (viewModel is BaseViewModel baseViewModel)
            {
                baseViewModel.IsDialogMode = true;
            }

            var dialogModel = new SimpleDialogModel(viewModel.DataObjectTypeDisplayName, "InteractiveProperties\\Dialog", windowSettings?.Height, windowSettings?.Width);
            var dialog = InteractivePropertiesDialog.GetDialog(new ContentControl { Content = viewModel }, dialogModel);
            stopwatch?.Stop();

            var dataObjectOfPrimitive = dataObject;
            if (dialog.GetResult())
            {
                contentManagementService.ApplyChangesFromDataObject(primitive, dataObjectOfPrimitive, () => UpdateCurrentView(document));
            }
            else
            {
                contentManagementService.CancelChangesFromDataObject(primitive, dataObjectOfPrimitive, null);
            }
        }

        /// <summary>
        /// A dialog opened from a view may have changed the document, so its view is read again.
        /// </summary>
        public void ViewModelDialogPresented(IViewModel viewModel)
        {
            var document = viewModelService.GetServerDocumentByViewModel(viewModel);
            if (document != null)
            {
                UpdateCurrentView(document);
            }
        }

        public void ViewModelDialogPresented(IServerDocument document)
        {
            UpdateCurrentView(document);
        }

        /// <summary>
        /// The panel of this program has no toolbar of its own.
        /// </summary>
        public BaseToolBarViewModel GetPanelToolBar(IViewModel viewModel)
        {
            return null;
        }

        /// <summary>
        /// Reads the selection again, unless the document is being changed by the panel, in a batch,
        /// by dragging, or in a process whose object the panel shows.
        /// </summary>
        public void UpdateSelectionView(IServerDocument document)
        {
            if (document == null || IsUpdatingDocument(document) || IsBatchUpdatingDocument(document)
                || draggingDocuments.Contains(document) || IsInInteractiveProcess(document))
            {
                return;
            }

            PresentContent(document);
        }

        /// <summary>
        /// Reads the shown objects' values again without reading the selection.
        /// </summary>
        public void UpdateCurrentView(IServerDocument document)
        {
            var form = GetPanelForm(document);
            if (form == null || IsUpdatingDocument(document))
            {
                return;
            }

            if (form.IsNewWorkflowActive)
            {
                form.UpdateViewNewWorkflow();
                return;
            }

            var viewModel = form.CurrentViewModel;
            if (viewModel != null)
            {
                viewModel.BeginUpdate();
                viewModel.EndUpdate();
            }
        }

        public void ResetCurrentView(IServerDocument document)
        {
            PresentContent(document);
        }

        public void ChangeMeasurementSystem(IServerDocument document)
        {
            viewModelService.ActualizeViewModelsMeasurementSystem(document);
            UpdateCurrentView(document);
        }

        /// <summary>
        /// A change the host reports for a document is shown, unless the panel made it.
        /// </summary>
        public void PropagateDxpNotification(ITypedNotification notification)
        {
            var document = (notification as IDocumentNotification)?.GetServerDocument();
            if (document != null && formDocuments.ContainsValue(document))
            {
                UpdateCurrentView(document);
            }
        }

        public bool IsPrimitiveChangedRequiresUpdate(object primitive, IServerDocument document)
        {
            return !IsUpdatingDocument(document) && contentManagementService.IsPrimitiveSelected(primitive, document);
        }

        public void BeginUpdateDocument(IServerDocument document) => Begin(updatingDocuments, document);

        public void EndUpdateDocument(IServerDocument document) => End(updatingDocuments, document);

        public bool IsUpdatingDocument(IServerDocument document) => document != null && updatingDocuments.ContainsKey(document);

        public void BeginBatchUpdateDocument(IServerDocument document) => Begin(batchUpdatingDocuments, document);

        /// <summary>
        /// The selection may have changed during the batch, so it is read when the batch ends.
        /// </summary>
        public void EndBatchUpdateDocument(IServerDocument document)
        {
            if (End(batchUpdatingDocuments, document))
            {
                UpdateSelectionView(document);
            }
        }

        public bool IsBatchUpdatingDocument(IServerDocument document) => document != null && batchUpdatingDocuments.ContainsKey(document);

        public void DraggingStarted(IServerDocument document)
        {
            draggingDocuments.Add(document);
        }

        public void DraggingEnded(IServerDocument document)
        {
            if (draggingDocuments.Remove(document))
            {
                UpdateSelectionView(document);
            }
        }

        private static void Begin(Dictionary<IServerDocument, int> counters, IServerDocument document)
        {
            counters.TryGetValue(document, out var count);
            counters[document] = count + 1;
        }

        /// <summary>True when the last end of the document's begin/end pairs was reached.</summary>
        private static bool End(Dictionary<IServerDocument, int> counters, IServerDocument document)
        {
            if (!counters.TryGetValue(document, out var count))
            {
                return false;
            }

            if (count > 1)
            {
                counters[document] = count - 1;
                return false;
            }

            counters.Remove(document);
            return true;
        }

        public void InteractiveProcessStarted(IDataObject dataObject, IServerDocument document, bool isEditingSupported)
        {
            contentManagementService.InteractiveProcessStarted(dataObject, document);
            if (isEditingSupported)
            {
                PresentViewForInteractiveProcess(document);
            }
        }

        public void InteractiveProcessEnded(IServerDocument document, bool updateView, bool isEditingSupported)
        {
            contentManagementService.InteractiveProcessEnded(document);
            if (updateView)
            {
                UpdateSelectionView(document);
            }
        }

        public void InteractiveProcessPropertyChanged(IServerDocument document)
        {
            UpdateCurrentView(document);
        }

        public void InteractiveGlobalProcessStarted(IServerDocument document)
        {
            contentManagementService.InteractiveGlobalProcessStarted(document);
        }

        public void InteractiveGlobalProcessEnded(IServerDocument document)
        {
            contentManagementService.InteractiveGlobalProcessEnded(document);
            UpdateSelectionView(document);
        }

        public bool IsInInteractiveProcess(IServerDocument document) => contentManagementService.IsInInteractiveProcess(document);

        public bool IsInGlobalInteractiveProcess(IServerDocument document) => contentManagementService.IsInGlobalInteractiveProcess(document);

        public void OnClosingDocument(IServerDocument document)
        {
            viewModelService.OnClosingDocument(document);
            updatingDocuments.Remove(document);
            batchUpdatingDocuments.Remove(document);
            draggingDocuments.Remove(document);
            foreach (var form in formDocuments.Where(p => p.Value == document).Select(p => p.Key).ToList())
            {
                formDocuments.Remove(form);
            }
        }

        public void OnDocumentProjectChanged(IServerDocument document)
        {
            UpdateSelectionView(document);
        }

        /// <summary>
        /// The panels of a document form show its document once the form is first activated.
        /// </summary>
        public void RefreshActiveViews(int formId)
        {
            foreach (var pair in formDocuments.Where(p => (p.Key as InteractivePropertiesPanelForm)?.OwnerId == formId).ToList())
            {
                PresentContent(pair.Value);
            }
        }

        /// <summary>
        /// Drops the cached classic views of the panels of a document form.
        /// </summary>
        public void CleanupViewsCache(int formId)
        {
            foreach (var form in elementHosts.Keys.Where(f => (f as InteractivePropertiesPanelForm)?.OwnerId == formId).ToList())
            {
                (elementHosts[form] as IndexedElementHost)?.ClearHost();
                elementHosts[form].Dispose();
                elementHosts.Remove(form);
            }
        }

        private InteractivePropertiesPanelForm GetPanelForm(IServerDocument document)
        {
            var provider = propertyProviderManager.GetProviderByDocument(document);
            if (provider == null)
            {
                return null;
            }

            var panelView = document.GetViewByName(provider.GetInteractivePropertiesPanelViewId(document)) as ServerDocumentPanelView;
            return panelView?.Frm as InteractivePropertiesPanelForm;
        }
    }
}
