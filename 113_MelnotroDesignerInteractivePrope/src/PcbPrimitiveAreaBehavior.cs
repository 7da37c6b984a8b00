/*
 * Hides the Area property whenever the primitive is flagged as primitive defaults or as a keepout,
 * and re-checks that rule when any of the three involved properties changes.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbPrimitiveAreaBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyVisible(string propertyName)
  {
    var isVisible = true;

    if (propertyName == "Area")
    {
      // A missing IsPrimitiveDefaults or Keepout property counts as false, so with neither present
      // Area stays visible.
      isVisible &= !GetIsPrimitiveDefaults() && !GetIsKeepout();
    }

    return isVisible;
  }

  private bool GetIsPrimitiveDefaults()
  {
    var property = ViewModel.GetPropertyByName("IsPrimitiveDefaults");

    return property != null && (bool)property.Value;
  }

  private bool GetIsKeepout()
  {
    var property = ViewModel.GetPropertyByName("Keepout");

    return property != null && (bool)property.Value;
  }

  /// <summary>
  /// A change to Area, Keepout or IsPrimitiveDefaults re-evaluates the visibility of Area.
  /// </summary>
  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "Area" || propertyName == "Keepout" || propertyName == "IsPrimitiveDefaults")
    {
      UpdatePropertyVisible("Area");
    }
  }

  public override void SetInitialState()
  {
    // Any of the three trigger names would do; passing Area runs the single visibility refresh.
    UpdateDependentProperties("Area");
  }
}
