/*
 * Holds the panel of one document kind. It passes selection setup and updates to its properties
 * collection view model, which is made once in the constructor, and keeps the filter flag from the
 * latest SetUp.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// The new workflow panel of one document kind.
    /// </summary>
    public class MainViewModel
    {
        public MainViewModel(string documentKind, DataStorage dataStorage, IEventAggregator eventAggregator, bool isEmbeddedMode)
        {
            DocumentKind = documentKind;
            IsEmbeddedMode = isEmbeddedMode;
            PropertiesCollectionViewModel = new PropertiesCollectionViewModel(documentKind, dataStorage);
        }

        public string DocumentKind { get; }

        public bool IsEmbeddedMode { get; }

        public bool IsPostSelectionFilterExpanded { get; private set; }

        public PropertiesCollectionViewModel PropertiesCollectionViewModel { get; }

        public void SetUp(IDataObject[] dataObjects, bool isPlacing, bool isPostSelectionFilterExpanded)
        {
            // The flag is stored before the properties are built, so it is already current while
            // they are set up.
            IsPostSelectionFilterExpanded = isPostSelectionFilterExpanded;
            PropertiesCollectionViewModel.SetUp(dataObjects, isPlacing);
        }

        public void Update()
        {
            PropertiesCollectionViewModel.Update();
        }
    }
}
