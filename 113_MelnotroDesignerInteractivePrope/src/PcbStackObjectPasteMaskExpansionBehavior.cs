/*
 * Controls editing of a stack object's paste mask expansion from its mode and on/off properties,
 * without any layer check. UpdateDependentProperties refreshes the value field after either
 * property changes, and the on/off field after a mode change. SetInitialState starts from the mode
 * case so both fields get evaluated.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbStackObjectPasteMaskExpansionBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    var isEnabled = true;

    switch (propertyName)
    {
      case "PasteMaskExpansion":
      {
        // The value field needs Manual mode and the flag switched on. A missing property adds no
        // restriction, so with both absent the field stays enabled.
        var pasteMaskExpansionModeProperty = ViewModel.GetPropertyByName("PasteMaskExpansionMode");

        if (pasteMaskExpansionModeProperty != null)
        {
          var maskExpansionMode = (TMaskExpansionMode)pasteMaskExpansionModeProperty.Value;
          isEnabled &= maskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual;
        }

        var pasteMaskExpansionEnabledProperty = ViewModel.GetPropertyByName("PasteMaskExpansionEnabled");

        if (pasteMaskExpansionEnabledProperty != null)
        {
          var maskExpansionEnabled = (bool)pasteMaskExpansionEnabledProperty.Value;
          isEnabled &= maskExpansionEnabled;
        }

        break;
      }
      // Braces give each case its own scope so the same local names can be reused; here only
      // Manual mode is required.
      case "PasteMaskExpansionEnabled":
      {
        var pasteMaskExpansionModeProperty = ViewModel.GetPropertyByName("PasteMaskExpansionMode");

        if (pasteMaskExpansionModeProperty != null)
        {
          var maskExpansionMode = (TMaskExpansionMode)pasteMaskExpansionModeProperty.Value;
          isEnabled &= maskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_Manual;
        }

        break;
      }
    }

    return isEnabled;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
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
    UpdateDependentProperties("PasteMaskExpansionMode");
  }
}
