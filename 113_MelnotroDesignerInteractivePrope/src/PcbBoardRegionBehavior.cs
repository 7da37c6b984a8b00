/*
 * Enables the Locked3D setting of a board region only when its layer stack is not flex. The value
 * is read from the LayerStack property's wrapper, and it is re-evaluated whenever LayerStack
 * changes and once at startup.
 */
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

/// <summary>
///     Behavior logic for BoardRegionViewModel in the InteractiveProperties panel.
/// </summary>
public class PcbBoardRegionBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
    private bool? GetIsFlex()
    {
        // Returns null when the LayerStack property is missing or holds null, so callers can treat
        // "unknown" separately from rigid or flex.
        var layerStack = ViewModel.GetPropertyByName("LayerStack");
        if (layerStack != null)
        {
            var layerStackWrapper = (PcbLayerStackWrapper)layerStack.Value;
            if (layerStackWrapper != null) { return layerStackWrapper.IsFlex; }
        }

        return null;
    }

    public override bool GetPropertyEnabled(string propertyName)
    {
        bool enabled = true;
        switch (propertyName)
        {
            case "Locked3D":
                var isFlex = GetIsFlex();
                // An unknown flex state leaves Locked3D enabled; a flex stack disables it.
                if (isFlex != null) enabled = (isFlex == false);
                break;
        }

        return enabled;
    }

    public override void UpdateDependentProperties(string propertyName)
    {
        switch (propertyName)
        {
            case "LayerStack":
                UpdatePropertyEnabled("Locked3D");
                break;
        }
    }

    public override void SetInitialState()
    {
        this.UpdateDependentProperties("LayerStack");
    }
}
