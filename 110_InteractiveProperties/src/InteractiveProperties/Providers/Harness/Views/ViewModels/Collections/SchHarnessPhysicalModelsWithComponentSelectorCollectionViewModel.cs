/*
 * Builds the item list for a physical model view that also offers associated-part selection. Each
 * wrapper from the source view model becomes a
 * SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel, and every item gets the same part
 * source. When the source has no models, or a null sequence, one item with a null model is added
 * in their place, so the list still shows an entry to select into.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Collections;

public class SchHarnessPhysicalModelsWithComponentSelectorCollectionViewModel : SchHarnessPhysicalModelsCollectionViewModel
{
    #region Properties
    
    /// <summary>
    /// Handed unchanged to every item that CreateViewModel builds.
    /// </summary>
    private IAssociatedPartSource AssociatedPartSource { get; }
    
    #endregion
    #region Constructors

    public SchHarnessPhysicalModelsWithComponentSelectorCollectionViewModel(Views.Contracts.ISchPhysicalModelSource viewModel, IAssociatedPartSource associatedPartSource) : base(viewModel)
    {
        AssociatedPartSource = associatedPartSource;
    }
    
    #endregion
    #region Methods

    /// <summary>
    /// The index is not used here; only the model, the source view model and the part source reach
    /// the new item.
    /// </summary>
    protected override SchHarnessPhysicalModelViewModelBase CreateViewModel(int index, SchPhysicalModelWrapper? physicalModel)
    {
        return new SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel(physicalModel, ViewModel, AssociatedPartSource);
    }

    protected override ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> GetPhysicalModels()
    {
        ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> result = new();
        
        IEnumerable<SchPhysicalModelWrapper>? physicalModels = ViewModel.PhysicalModels;
        if (physicalModels is not null && physicalModels.Any())
        {
            // Numbering starts at 1, so two models get indices 1 and 2, and the lone placeholder
            // also gets 1.
            int i = 1;
            foreach (SchPhysicalModelWrapper physicalModel in ViewModel.PhysicalModels)
            {
                result.Add(CreateViewModel(i++, physicalModel));
            }
        }
        else
        {
            result.Add(CreateViewModel(1, null));
        }
        
        return result;
    }
    
    #endregion
}
