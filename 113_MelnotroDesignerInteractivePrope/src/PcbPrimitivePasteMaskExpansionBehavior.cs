/*
 * Decides which paste mask expansion fields of a primitive can be edited, from its Layer and the
 * related mode and on/off properties. Each GetPropertyEnabled call reads those values fresh and
 * asks the injected layer service whether the layer is top, bottom or multi layer.
 * UpdateDependentProperties then cascades refreshes: a Layer change touches all three fields, a
 * mode change touches the two that depend on mode, and an on/off change touches only the expansion
 * value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbPrimitivePasteMaskExpansionBehavior(BaseViewModel viewModel, ILayerHelperService layerHelperService) : BaseBehavior(viewModel)
{
  private readonly ILayerHelperService layerHelperService = layerHelperService;

  public override bool GetPropertyEnabled(string propertyName)
  {
    var isEnabled = true;

    var layer = GetLayer();

    // GetLayer yields null when there is no Layer property, and that null is still passed to the
    // three service checks.
    var isLayerValid = layerHelperService.IsTopLayer(layer) ||
                       layerHelperService.IsBottomLayer(layer) ||
                       layerHelperService.IsMultiLayer(layer);

    switch (propertyName)
    {
      case "PasteMaskExpansionMode":
        isEnabled &= isLayerValid;
        break;
      case "PasteMaskExpansion":
        // The layer check is applied only inside the two property checks below, so if neither
        // property exists the field stays enabled. With both present, Manual mode, expansion
        // switched on and a top layer give true; any non-Manual mode gives false.
        var pasteMaskExpansionModeProperty = ViewModel.GetPropertyByName("PasteMaskExpansionMode");

        if (pasteMaskExpansionModeProperty != null)
        {
          var maskExpansionMode = (TMaskExpansionMode)pasteMaskExpansionModeProperty.Value;
          isEnabled &= maskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual &&
                       isLayerValid;
        }

        var pasteMaskExpansionEnabledProperty = ViewModel.GetPropertyByName("PasteMaskExpansionEnabled");

        if (pasteMaskExpansionEnabledProperty != null)
        {
          var maskExpansionEnabled = (bool)pasteMaskExpansionEnabledProperty.Value;
          isEnabled &= maskExpansionEnabled &&
                       isLayerValid;
        }
        
        break;
      case "PasteMaskExpansionEnabled":
        // The PcbHelper test selects which rule applies. When it passes, the field also needs
        // Manual mode if the mode property exists; otherwise the layer alone decides.
        if (PcbHelper.IsPad_NoPasteMask())
        {
          var propertyPasteMaskExpansionMode = ViewModel.GetPropertyByName("PasteMaskExpansionMode");

          if (propertyPasteMaskExpansionMode != null)
          {
            var maskExpansionMode = (TMaskExpansionMode)propertyPasteMaskExpansionMode.Value;
            isEnabled &= maskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual && isLayerValid;
          }
        }
        else
        {
          isEnabled &= isLayerValid;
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
      UpdatePropertyEnabled("PasteMaskExpansionMode");
      UpdatePropertyEnabled("PasteMaskExpansion");
      UpdatePropertyEnabled("PasteMaskExpansionEnabled");
    }

    if (propertyName == "PasteMaskExpansionMode")
    {
      UpdatePropertyEnabled("PasteMaskExpansion");
      UpdatePropertyEnabled("PasteMaskExpansionEnabled");
    }

    if (propertyName == "PasteMaskExpansionEnabled")
    {
      UpdatePropertyEnabled("PasteMaskExpansion");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("Layer");
  }
}
