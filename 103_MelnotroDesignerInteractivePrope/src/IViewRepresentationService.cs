/*
 * Declares the service that puts a document's selection, running process or a single primitive in
 * front of the user, either in the panel or in a dialog window. It keeps per-document state:
 * update and batch-update brackets, dragging, and interactive and global processes, each reported
 * through start and end calls. Plugins and external view models are registered with it.
 * Measurement-system changes, notifications and primitive changes are passed in so that the shown
 * view can be updated, reset or refreshed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms.Integration;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Shows the properties of a document's selection or running process in the panel or a
    /// dialog, and keeps the shown view in step with the document.
    /// </summary>
    public interface IViewRepresentationService
    {
        bool IsWarmUpRunning { get; }

        void Initialize();

        void RegisterPlugin(IEnumerable<IPropertyResourceProvider> propertyResourceProviders, IEnumerable<IViewModel> viewModels, IDependencyContainer pluginContainer);

        void RegisterExternalViewModels(IEnumerable<IViewModel> viewModels);

        void PresentContent(IServerDocument document);

        /// <summary>
        /// Readies a Windows Forms ElementHost, which hosts WPF content, for the given view model.
        /// </summary>
        void PrepareElementHost(ElementHost elementHost, IViewModel viewModel);

        void PresentViewForPrimitives(object[] primitives, IServerDocument document, bool updateView = true);

        void PresentViewForInteractiveProcess(IServerDocument document);

        /// <summary>
        /// The view settings, window settings and stopwatch all default to null, so a dialog can be
        /// opened with only the primitive and its document.
        /// </summary>
        void PresentDialogWindowForPrimitive(object primitive, IServerDocument document, Dictionary<string, string> viewSettings = null, DialogViewSettings windowSettings = null, Stopwatch stopwatch = null);

        void ViewModelDialogPresented(IViewModel viewModel);

        void ViewModelDialogPresented(IServerDocument document);

        BaseToolBarViewModel GetPanelToolBar(IViewModel viewModel);

        void UpdateSelectionView(IServerDocument document);

        void UpdateCurrentView(IServerDocument document);

        void ResetCurrentView(IServerDocument document);

        void ChangeMeasurementSystem(IServerDocument document);

        void PropagateDxpNotification(ITypedNotification notification);

        bool IsPrimitiveChangedRequiresUpdate(object primitive, IServerDocument document);

        /// <summary>
        /// Update and batch update each come as a Begin call, an End call and an Is query per
        /// document, so the two states are tracked apart. Dragging has only a start call and an end
        /// call.
        /// </summary>
        void BeginUpdateDocument(IServerDocument document);

        void EndUpdateDocument(IServerDocument document);

        bool IsUpdatingDocument(IServerDocument document);

        void BeginBatchUpdateDocument(IServerDocument document);

        void EndBatchUpdateDocument(IServerDocument document);

        bool IsBatchUpdatingDocument(IServerDocument document);

        void DraggingStarted(IServerDocument document);

        void DraggingEnded(IServerDocument document);

        /// <summary>
        /// isEditingSupported is passed both when the process starts and when it ends. The end call
        /// also says whether to update the view.
        /// </summary>
        void InteractiveProcessStarted(IDataObject dataObject, IServerDocument document, bool isEditingSupported);

        void InteractiveProcessEnded(IServerDocument document, bool updateView, bool isEditingSupported);

        void InteractiveProcessPropertyChanged(IServerDocument document);

        void InteractiveGlobalProcessStarted(IServerDocument document);

        void InteractiveGlobalProcessEnded(IServerDocument document);

        bool IsInInteractiveProcess(IServerDocument document);

        bool IsInGlobalInteractiveProcess(IServerDocument document);

        void OnClosingDocument(IServerDocument document);

        void OnDocumentProjectChanged(IServerDocument document);

        /// <summary>
        /// Refreshing and cache cleanup are keyed by an integer form id, not by a document.
        /// </summary>
        void RefreshActiveViews(int formId);

        void CleanupViewsCache(int formId);
    }
}
