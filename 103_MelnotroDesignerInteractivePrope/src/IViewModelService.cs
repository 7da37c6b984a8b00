/*
 * Declares the service that chooses a view model for a set of data objects or object types.
 * Plugins add their own view models along with their dependency container. It also keeps a
 * document association that can be read back per view model and dropped when the document closes.
 */
using System;
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Picks, caches and combines the view models for selected data objects, per document.
    /// </summary>
    public interface IViewModelService
    {
        void Initialize();

        void AddPluginViewModels(IEnumerable<IViewModel> viewModels, IDependencyContainer pluginDependencyContainer);

        IViewModel GetViewModelForDataObjects(IEnumerable<IDataObject> dataObjects);

        /// <summary>
        /// This overload also takes the document, a placement flag, and a list supplied by the
        /// caller that holds IDisposable values for deferred collection updates.
        /// </summary>
        IViewModel GetViewModelForDataObjects(IEnumerable<IDataObject> dataObjects, IServerDocument document, bool isPlacing, List<IDisposable> deferredCollectionUpdate);

        IViewModel GetViewModelByDataObject(object dataObject);

        IViewModel GetViewModelByDataObject(IEnumerable<Type> objectTypes);

        void OnClosingDocument(IServerDocument document);

        void ActualizeViewModelsMeasurementSystem(IServerDocument document);

        IServerDocument GetServerDocumentByViewModel(IViewModel viewModel);
    }
}
