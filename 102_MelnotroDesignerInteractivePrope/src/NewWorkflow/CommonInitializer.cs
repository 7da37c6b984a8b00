/*
 * Registers the selection filter property once per process: its view model, view and a factory
 * that builds the view model from the selected document objects and shared data. A static flag
 * makes every call after the first successful one return at once.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow
{
    public static class CommonInitializer
    {
        /// <summary>
        /// Set only after registration succeeds, so if RegisterProperty throws, the next call tries
        /// again.
        /// </summary>
        private static bool commonPropertiesInitialized;
        
        public static void InitCommonProperties(DataStorage dataStorage)
        {
            // Later calls register nothing, even when passed a different DataStorage.
            if (commonPropertiesInitialized)
            {
                return;
            }
            
            dataStorage.RegisterProperty(typeof(SelectionFilterPropertyViewModel),
                typeof(Views.SelectionFilterPropertyView), new PropVmFactory<IDocumentDataObject>(
                    (dataObjects, sharedData) =>
                    {
                        // The shared data must implement IPropertiesSharedDataEx, or this cast
                        // throws when the view model is created.
                        return new SelectionFilterPropertyViewModel(dataObjects,
                            (IPropertiesSharedDataEx)sharedData);
                    }));


            commonPropertiesInitialized = true;
        }
    }
}
