/*
 * Keeps a split plane's Layer property read-only at all times: GetPropertyEnabled returns false
 * for it regardless of state, and the refresh at start and on change reapplies that.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbSplitPlaneBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    if (propertyName == "Layer")
    {
      return false;
    }
    return true;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "Layer")
    {
      UpdatePropertyEnabled("Layer");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("Layer");
  }
}
