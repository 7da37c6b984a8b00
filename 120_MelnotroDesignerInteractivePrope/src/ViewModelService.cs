/*
 * Maps data-object types to view-model activators and hands out view models for a selection,
 * caching them per server document. Initialize fills the registry from the main dependency
 * container and AddPluginViewModels fills it from plugin containers; for each type the first
 * registration is kept. A selection whose objects share one runtime type gets a strictly typed
 * view model, while mixed types get a combined selection view model built from one typed model per
 * type. Each document's cache lives until OnClosingDocument disposes it. For groupable documents,
 * closing also strips the closed document's data objects from the models of other grouped
 * documents.
 */
using System.Runtime.InteropServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal class ViewModelService : IViewModelService
    {
        #region Types

        /// <summary>
        /// Reduces a selection to its distinct runtime types. Three objects of types A, A and B
        /// give {A, B}, so IsSingleType is false. An empty selection has zero types and does not
        /// count as single either.
        /// </summary>
        private class TypeOfDataObject
        {
            private readonly HashSet<Type> typeOfDataObject = new();

            #region Constructors

            public TypeOfDataObject(IEnumerable<IDataObject> dataObjects)
            {
                foreach (var dataObject in dataObjects)
                {
                    typeOfDataObject.Add(dataObject.GetType());
                }
            }

            #endregion

            #region Methods

            public IEnumerable<Type> DataObjectTypes => typeOfDataObject;

            public bool IsSingleType => typeOfDataObject.Count == 1;

            #endregion
        }

        #endregion

        #region Fields

        private readonly IDependencyContainer dependencyContainer;
        private readonly IBehaviorService behaviorService;
        private readonly IContentManagementService contentManagementService;
        private readonly IHostingInteractionService hostingInteractionService;
        /// <summary>
        /// Keys hold a one-element type list, built the same way on registration and on lookup.
        /// Each activator is given the container its view model came from.
        /// </summary>
        private readonly Dictionary<ViewModelParameters, ViewModelActivator> viewModelTypeRegistry = new();
        /// <summary>
        /// This per-document cache holds both strictly typed and combined view models.
        /// </summary>
        private readonly Dictionary<IServerDocument, ViewModelCacheItem> documentViewModels = new();

        #endregion

        #region Constructors

        public ViewModelService(IDependencyContainer dependencyContainer, IBehaviorService behaviorService, IContentManagementService contentManagementService, IHostingInteractionService hostingInteractionService)
        {
            this.dependencyContainer = dependencyContainer;
            this.behaviorService = behaviorService;
            this.contentManagementService = contentManagementService;
            this.hostingInteractionService = hostingInteractionService;
        }

        #endregion

        #region Methods

        void AddViewModels(IEnumerable<IViewModel> viewModelTypes, IDependencyContainer container)
        {
            foreach (var viewModelType in viewModelTypes)
            {
                var dataObjectType = viewModelType.DataObjectType;
                if (dataObjectType != null)
                {
                    var viewModelDescriptor = new ViewModelParameters { BaseObjectTypes = new List<Type> { dataObjectType } };
                    // An already registered type is left as it is, so a later registration for the
                    // same type, such as one from a plugin, is ignored.
                    if (!viewModelTypeRegistry.ContainsKey(viewModelDescriptor))
                    {
                        viewModelTypeRegistry.Add(viewModelDescriptor, new ViewModelActivator(viewModelType, container));
                    }
                }
            }
        }

        public void Initialize()
        {
            AddViewModels(dependencyContainer.ResolveAll<IViewModel>(), dependencyContainer);
        }

        public void AddPluginViewModels(IEnumerable<IViewModel> viewModels, IDependencyContainer pluginDependencyContainer)
        {
            AddViewModels(viewModels, pluginDependencyContainer);
        }

        /// <summary>
        /// Gets ViewModel for given dataObjects. In case of multiple dataObjects,
        /// CombinedViewModel is constructed.
        /// </summary>
        public IViewModel GetViewModelForDataObjects(IEnumerable<IDataObject> dataObjects)
        {
            // Unlike the document overload, this path builds fresh view models on every call and
            // caches nothing.
            var typeOfDataObject = new TypeOfDataObject(dataObjects);
            if (typeOfDataObject.IsSingleType)
            {
                // there's only one object, simple case
                return GetViewModelByDataObject(typeOfDataObject.DataObjectTypes);
            }

            var types = new List<StrictlyTypedViewModel>();
            foreach (var type in typeOfDataObject.DataObjectTypes)
            {
                // Types whose created view model is null are left out of the combined model.
                if (GetViewModelByDataObject(new[] { type }) is StrictlyTypedViewModel viewModelForType)
                {
                    types.Add(viewModelForType);
                }
            }

            var compositeViewModel = new BaseCombinedSelectionViewModel(types);

            behaviorService.AttachBehaviors(compositeViewModel);

            return compositeViewModel;
        }

        public IViewModel GetViewModelByDataObject(object dataObject)
        {
            return GetViewModelByDataObject(new[] { dataObject.GetType() });
        }

        public IViewModel GetViewModelByDataObject(IEnumerable<Type> objectTypes)
        {
            var viewModelParameters = new ViewModelParameters { BaseObjectTypes = objectTypes };
            // The indexer throws KeyNotFoundException when no activator is registered for exactly
            // this type list.
            var activator = viewModelTypeRegistry[viewModelParameters];
            return CreateTypedViewModel(activator);
        }

        /// <summary>
        /// Gets ViewModel for given dataObjects, creates it if it doesn't exist. For more dataObjects,
        /// CombinedViewModel is constructed.
        /// </summary>
        public IViewModel GetViewModelForDataObjects(IEnumerable<IDataObject> dataObjects, IServerDocument document, bool isPlacing, List<IDisposable> deferredCollectionUpdate)
        {
            var typeOfDataObject = new TypeOfDataObject(dataObjects);
            if (typeOfDataObject.IsSingleType)
            {
                // there's only one object, simple case
                return GetTypedViewModel(typeOfDataObject.DataObjectTypes.First(), document, isPlacing, deferredCollectionUpdate);
            }

            // more objects, there's need to encapsulate them in compoud ViewModel
            var viewModelParameters = new ViewModelParameters { BaseObjectTypes = typeOfDataObject.DataObjectTypes };

            // The combined model is cached under the selection's type list, so a later selection
            // with the same types reuses it instead of rebuilding it.
            if (!documentViewModels.TryGetValue(document, out var viewModelCache))
            {
                viewModelCache = new ViewModelCacheItem();
                documentViewModels.Add(document, viewModelCache);
            }

            if (!viewModelCache.TryGetValueOfType(viewModelParameters, out BaseViewModel? viewModel))
            {
                var strictViewModels = new List<StrictlyTypedViewModel>();

                foreach (var type in typeOfDataObject.DataObjectTypes)
                {
                    // Each part comes from GetTypedViewModel, so the typed models are shared with
                    // single-type selections in the same document.
                    strictViewModels.Add(GetTypedViewModel(type, document, isPlacing, deferredCollectionUpdate));
                }
                viewModel = new BaseCombinedSelectionViewModel(strictViewModels);
                viewModel.IsPlacing = isPlacing;
                behaviorService.AttachBehaviors(viewModel);
                viewModelCache.Add(viewModelParameters, viewModel);
            }

            return viewModel;
        }

        private StrictlyTypedViewModel? CreateTypedViewModel(ViewModelActivator activator)
        {
            // The view model is initialized before behaviors are attached, so the behaviors see an
            // initialized model.
            var viewModel = activator.CreateInstanceAs<StrictlyTypedViewModel>();
            viewModel?.Initialize();
            behaviorService.AttachBehaviors(viewModel);

            return viewModel;
        }

        // this method returns strictly typed viewModel
        private StrictlyTypedViewModel GetTypedViewModel(Type dataObjectType, IServerDocument document, bool isPlacing, List<IDisposable> deferredCollectionUpdate)
        {
            var viewModelParameters = new ViewModelParameters { BaseObjectTypes = new List<Type> { dataObjectType } };

            // The document's cache is created on first use.
            if (document != null && !documentViewModels.ContainsKey(document))
            {
                documentViewModels.Add(document, new ViewModelCacheItem());
            }

            var viewModelCache = documentViewModels[document];
            if (!viewModelCache.TryGetValueOfType(viewModelParameters, out StrictlyTypedViewModel? viewModel))
            {
                if (!viewModelTypeRegistry.TryGetValue(viewModelParameters, out var viewModelActivator))
                {
                    // A data-object type with no registered activator stops here with an
                    // exception.
                    throw new Exception("DataObject has been defined, but no corresponding ViewModel has been assigned!");
                }

                viewModel = CreateTypedViewModel(viewModelActivator);
                viewModelCache.Add(viewModelParameters, viewModel);
            }

            // The caller's deferred list is installed only around ImmediateCleanupExternalObjects
            // and is reset to null afterwards, so later work on the cached model does not keep
            // using the caller's list. This runs on every request, whether the model was cached or
            // newly created.
            viewModel.SetDeferredCollectionUpdate(deferredCollectionUpdate);
            viewModel.IsPlacing = isPlacing;
            viewModel.ImmediateCleanupExternalObjects();
            viewModel.SetDeferredCollectionUpdate(null);

            return viewModel;
        }

        /// <summary>
        /// Disposing the viewModel linked to IServerDocument
        /// </summary>
        public void OnClosingDocument(IServerDocument document)
        {
            if (documentViewModels.TryGetValue(document, out var viewModelCache))
            {
                if (contentManagementService.GroupableDocument(document))
                {
                    // collect tool view models from grouped documents - we will use them to remove DataObjects associated with closed document
                    long iClosedDocumentComHashCode = ComObjectReleaser.GetComObjectHashCode(document);
                    // The other grouped documents' view models find the closed document's data
                    // objects by its COM hash code.
                    var sameKindOfGroupedDocuments = hostingInteractionService.GetActiveDocumentsByFocusedProject();
                    if (sameKindOfGroupedDocuments != null)
                    {
                        foreach (var currentDocument in sameKindOfGroupedDocuments)
                        {
                            // The closed document itself and non-groupable documents are skipped.
                            if (currentDocument != document && contentManagementService.GroupableDocument(currentDocument))
                            {
                                if (documentViewModels.TryGetValue(currentDocument, out var viewModelCacheOfGroupableDoc))
                                {
                                    foreach (var viewModel in viewModelCacheOfGroupableDoc.ViewModels)
                                    {
                                        // Combined models are skipped because their typed parts
                                        // sit in the same cache and are cleaned individually.
                                        if (viewModel is not BaseCombinedSelectionViewModel)
                                        {
                                            viewModel.CleanupDataObjectsForDocument(iClosedDocumentComHashCode);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                // Both the typed and the combined models cached for the document are disposed.
                foreach (var viewModel in viewModelCache.ViewModels)
                {
                    viewModel.Dispose();
                    // dispose of viewModel behaviors is handled by viewModel itself
                }

                viewModelCache.Clear();
            }

            // This runs whether or not a cache existed, since removing an absent key does nothing.
            documentViewModels.Remove(document);
        }

        public void ActualizeViewModelsMeasurementSystem(IServerDocument document)
        {
            // Only documents that have cached view models are affected.
            if (documentViewModels.TryGetValue(document, out var viewModelCache))
            {
                foreach (var viewModel in viewModelCache.ViewModels)
                {
                    viewModel.ActualizeMeasurementSystem();
                }
            }
        }

        public IServerDocument? GetServerDocumentByViewModel(IViewModel viewModel)
        {
            if (viewModel?.DataObjects == null)
            {
                return null;
            }

            // The result is null when the view model or its data objects are null, or when no
            // document cache contains the model, because the default pair has a null key.
            return documentViewModels
                .FirstOrDefault(i => i.Value.ContainsViewModel(viewModel as BaseViewModel))
                .Key;
        }

        #endregion
    }
}
