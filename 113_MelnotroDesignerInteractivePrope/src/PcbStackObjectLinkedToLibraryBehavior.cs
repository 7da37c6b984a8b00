/*
 * Locks a stack object's mask, hole tolerance and tenting fields while the object is linked to a
 * library. Each query reads IsLinkedToLibrary from the view model, or, for a combined view model
 * lacking it, the merged value over its child models. A PadViaTemplate change, and SetInitialState
 * through the same case, refresh all the listed fields.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbStackObjectLinkedToLibraryBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    switch (propertyName)
    {
      case "PasteMaskExpansionMode":
      case "SolderMaskExpansionTop":
      case "SolderMaskExpansionMode":
      case "Mode":
      case "HolePositiveTolerance":
      case "HoleNegativeTolerance":
      case "IsTentingTop":
      case "IsTentingBottom":
      case "SolderMaskExpansionBottom":
      case "SolderMaskExpansionFromHoleEdge":
      case "UseSameExpansions":
        var isLinkedToLibraryProperty = ViewModel.GetPropertyByName("IsLinkedToLibrary");

        if (isLinkedToLibraryProperty == null)
        {
          // handling combined viewmodel that has no IsLinkedToLibrary assigned
          if (ViewModel is ICombinedViewModel combinedViewModel)
          {
            var childModels = combinedViewModel.GetChildModelsWithProperty("IsLinkedToLibrary").ToList();

            if (childModels.Any())
            {
              // Enabled only when the merged child value is false and reported as defined.
              var allChildViewModelsAreNotLinked = !(bool)(combinedViewModel.GetChildModelsPropertyValue("IsLinkedToLibrary"))
                                                && combinedViewModel.GetChildModelsPropertyValueDefined("IsLinkedToLibrary");
              return allChildViewModelsAreNotLinked;
            }
          }
        }
        else
        {
          // True when the object is not linked and the value is defined; a linked object, or one
          // with an undefined value, gets false.
          var isLinkedToLibrary = !(bool)isLinkedToLibraryProperty.Value && isLinkedToLibraryProperty.ValueDefined;
          return isLinkedToLibrary;
        }

        // Reached when IsLinkedToLibrary exists nowhere: a plain view model without it, or a
        // combined one whose children lack it, leaves the field enabled.
        break;
      default:
        return true;
    }

    return true;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "PadViaTemplate")
    {
      UpdatePropertyEnabled("SolderMaskExpansionMode");
      UpdatePropertyEnabled("PasteMaskExpansionMode");
      UpdatePropertyEnabled("Mode");
      UpdatePropertyEnabled("HolePositiveTolerance");
      UpdatePropertyEnabled("HoleNegativeTolerance");
      UpdatePropertyEnabled("IsTentingTop");
      UpdatePropertyEnabled("IsTentingBottom");
      UpdatePropertyEnabled("SolderMaskExpansionTop");
      UpdatePropertyEnabled("SolderMaskExpansionBottom");
      UpdatePropertyEnabled("SolderMaskExpansionFromHoleEdge");
      UpdatePropertyEnabled("UseSameExpansions");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("PadViaTemplate");
  }
}
