/*
 * Represents one drill-table choice in a simple combo box. The choice is either a whole-board
 * drill table style or one specific layer pair. Style-only entries take their display name from
 * localized resources, and layer-pair entries with a valid index use the name the caller gives.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillTableLayersPairs;

internal class DrillTableLayersPairsItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    /// <summary>
    /// Used for style-only entries; LayerIndex is set to -1 to mark that no layer pair is chosen.
    /// </summary>
    public DrillTableLayersPairsItemViewModel(int idIndex, TDrillTableStyle drillTableStyle)
    {
        IdIndex = idIndex;

        LayerIndex        = -1;
        DrillTableStyle   = drillTableStyle;

        Name = GetDrillTableStyleName(drillTableStyle);
    }

    /// <summary>
    /// Layer-pair entries always carry the SelectedLayerPair style. A negative layerIndex discards
    /// the given name and shows that style's resource text instead, so index -1 gets the generic
    /// selected-pair label.
    /// </summary>
    public DrillTableLayersPairsItemViewModel(int idIndex, string name, int layerIndex)
    {
        IdIndex           = idIndex;
        DrillTableStyle   = TDrillTableStyle.TDrillTable_SelectedLayerPair;
        LayerIndex        = layerIndex;
        Name              = layerIndex < 0 ? GetDrillTableStyleName(DrillTableStyle) : name;
    }
    public string Name { get; }

    public TDrillTableStyle DrillTableStyle { get; }

    public int LayerIndex { get; }

    public int IdIndex { get; }

    private string GetDrillTableStyleName(TDrillTableStyle drillTableStyle)
    {
        // Styles with no matching case get an empty name.
        switch (drillTableStyle)
        {
            case TDrillTableStyle.TDrillTable_AllLayerPairesCompositeTables :
                return Properties.Resources.DrillTable_AllLayerPairesCompositeTables;
            case TDrillTableStyle.TDrillTable_AllLayerPairesSeparateTables :
                return Properties.Resources.DrillTable_AllLayerPairesSeparateTables;
            case TDrillTableStyle.TDrillTable_SelectedLayerPair :
                return Properties.Resources.DrillTable_SelectedLayerPair;
            default: 
                return string.Empty;
        }
    }
}
