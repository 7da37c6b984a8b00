/*
 * Works out which solder mask expansion fields of a primitive are editable from its Layer,
 * expansion mode and on/off flag, using the injected layer service to accept only top, bottom or
 * multi layers. UpdateDependentProperties refreshes the fields in a cascade: Layer affects all
 * three, mode two and the flag one. SetInitialState starts from the Layer case so every field is
 * evaluated once.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbPrimitiveSolderMaskExpansionBehavior(BaseViewModel viewModel, ILayerHelperService layerHelperService) : BaseBehavior(viewModel)
{
  private readonly ILayerHelperService layerHelperService = layerHelperService;

  public override bool GetPropertyEnabled(string propertyName)
  {
    var isEnabled = true;

    var layer = GetLayer();

    var isLayerValid = layerHelperService.IsTopLayer(layer) || 
                       layerHelperService.IsBottomLayer(layer) ||
                       layerHelperService.IsMultiLayer(layer);

    switch (propertyName)
    {
      // The on/off flag and the mode share one rule: editable only on an accepted layer.
      case "SolderMaskExpansionEnabled":
      case "SolderMaskExpansionMode":
        isEnabled &= isLayerValid;
        break;

      case "SolderMaskExpansion":
        // Both the mode and the flag must allow editing, and each check adds the layer rule too. A
        // missing property adds no restriction, so with neither present the value stays enabled
        // even on another layer.
        var solderMaskExpansionModeProperty = ViewModel.GetPropertyByName("SolderMaskExpansionMode");

        if (solderMaskExpansionModeProperty != null)
        {
          var solderMaskExpansionMode = (TMaskExpansionMode)solderMaskExpansionModeProperty.Value;
          isEnabled &= solderMaskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual &&
                       isLayerValid;
        }

        var solderMaskExpansionEnabled = ViewModel.GetPropertyByName("SolderMaskExpansionEnabled");

        if (solderMaskExpansionEnabled != null)
        {
          var maskExpansionEnabled = (bool)solderMaskExpansionEnabled.Value;
          isEnabled &= maskExpansionEnabled &&
                       isLayerValid;
        }

        break;
    }

    return isEnabled;
  }

  private IBaseWrapper GetLayer()
  {
    var property = ViewModel.GetPropertyByName("Layer");
    if (property == null)
    {
      return null;
    }

    return (IBaseWrapper)property.Value;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "Layer")
    {
      UpdatePropertyEnabled("SolderMaskExpansionMode");
      UpdatePropertyEnabled("SolderMaskExpansion");
      UpdatePropertyEnabled("SolderMaskExpansionEnabled");
    }

    if (propertyName == "SolderMaskExpansionMode")
    {
      UpdatePropertyEnabled("SolderMaskExpansion");
      UpdatePropertyEnabled("SolderMaskExpansionEnabled");
    }

    if (propertyName == "SolderMaskExpansionEnabled")
    {
      UpdatePropertyEnabled("SolderMaskExpansion");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("Layer");
  }
}
