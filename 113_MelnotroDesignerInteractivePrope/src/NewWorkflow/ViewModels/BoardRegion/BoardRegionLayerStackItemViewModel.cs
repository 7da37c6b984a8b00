/*
 * Wraps a layer stack model for display in a list, falling back to a resource text and zero id
 * once the model is released.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardRegion;

internal class BoardRegionLayerStackItemViewModel : NotifyPropertyChangedBase
{
    public BoardRegionLayerStackItemViewModel(IPCB_LayerStack model)
    {
        Model = model;
    }

    public IPCB_LayerStack? Model { get; private set; }

    public string Name => Model?.GetState_Name() ?? Resources.BoardRegion_UndefinedValue;

    /// <summary>
    /// Uses the hash of the model's id, not the id itself.
    /// </summary>
    public int Id => Model?.Id().GetHashCode() ?? 0;

    /// <summary>
    /// Only clears this reference; Name and Id then return their fallbacks.
    /// </summary>
    public void ReleaseComObject()
    {
        Model = null;
    }
}
