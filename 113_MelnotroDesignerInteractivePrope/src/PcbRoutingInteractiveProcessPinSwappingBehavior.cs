/*
 * Enables the PinSwapping setting only while the view model's IsProjectAvailableForPinSwap value
 * is true, and refreshes that state at start and whenever the flag changes.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbRoutingInteractiveProcessPinSwappingBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    return propertyName switch
    {
      "PinSwapping" => (bool)ViewModel.GetPropertyByName("IsProjectAvailableForPinSwap").Value,
      _ => true
    };
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "IsProjectAvailableForPinSwap")
    {
      UpdatePropertyEnabled("PinSwapping");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("IsProjectAvailableForPinSwap");
  }
}
