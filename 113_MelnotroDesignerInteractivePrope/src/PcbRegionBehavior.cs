/*
 * Sets which properties of a region, or of a combined selection containing regions, are editable
 * and visible. Editing is governed by the IsLockPrimitive flag, which ViewModelPropertyChanged
 * forwards to UpdateDependentProperties so the enabled state of the listed fields is refreshed.
 * Visibility depends on the region Kind, the Keepout flag, PcbHelper settings and whether the
 * board of the first selected data object is 3D routed. SetInitialState runs each dependency case
 * once, then refreshes the fields whose visibility depends only on the board or PcbHelper, since
 * UpdateDependentProperties has no case that refreshes them.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbRegionBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    if (CheckLockPrimitiveProperty(propertyName))
    {
      return false;
    }
    
    return true;
  }

  private bool CheckLockPrimitiveProperty(string propertyName)
  {
    // A missing view model, a missing IsLockPrimitive property or a null value falls back to true,
    // so in those cases every property except Net is disabled.
    if ((bool)(ViewModel?.GetPropertyByName("IsLockPrimitive")?.Value ?? true) && propertyName != "Net")
    {
      return true;
    }

    return false;
  }

  public override bool GetPropertyVisible(string propertyName)
  {
    var isVisible = true;
    TRegionKind? regionKind;

    switch (propertyName)
    {
      case "Net":
      case "NetName":
      case "NetClassName":
      case "NetLength":
      case "IsNetInformationShown":
        regionKind = GetRegionKind();

        // With no Kind property the net fields show. Otherwise Kind Cavity hides them, while any
        // kind other than board cutout, cutout or cavity keeps them.
        isVisible &= !regionKind.HasValue ||
                     (regionKind != TRegionKind.eRegionKind_BoardCutout &&
                      regionKind != TRegionKind.eRegionKind_Cutout &&
                      regionKind != TRegionKind.eRegionKind_Cavity);
        break;
      case "Layer":
        var rkForLayer = GetRegionKind();

        isVisible &= rkForLayer is null || rkForLayer != TRegionKind.eRegionKind_BoardCutout;

        // On a 3D routed board the result is replaced, not combined, so the PcbHelper setting
        // alone decides, even for a board cutout.
        if (Is3DRoutedBoard())
	    {
          isVisible = PcbHelper.Is3DLayoutLayersEnabled();
        }
        break;
      case "CavityHeight":
        var rkForCavityHeight = GetRegionKind();

        isVisible &= rkForCavityHeight is null || rkForCavityHeight == TRegionKind.eRegionKind_Cavity;
        break;
      case "Kind":
        // Kind shows only when Keepout exists, has a defined value and is false; a missing Keepout
        // hides it.
        isVisible &= !GetIsKeepout() && GetIsKeepoutDefined();

        if (Is3DRoutedBoard())
	    {
          isVisible = false;
        }
        break;
      case "PolySegments":
      case "Area":
      case "ArcApproximation":
      case "Locked":
      case "PasteMaskExpansionMode":
      case "PasteMaskExpansionEnabled":
      case "PasteMaskExpansion":
      case "SolderMaskExpansionMode":
      case "SolderMaskExpansionEnabled":
      case "SolderMaskExpansion":
      case "X":
      case "Y":
        if (Is3DRoutedBoard())
	    {
          isVisible = false;
        }
        break;
      case "SnapPoints":
        if (!PcbHelper.IsCustomPadShapeSnapPointsSupported())
        {
          isVisible = false;
        }
        break;
    }

    return isVisible;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    switch (propertyName)
    {
      case "IsLockPrimitive":
        UpdatePropertyEnabled("Layer");
        UpdatePropertyEnabled("RestrictedOnLayer");
        UpdatePropertyEnabled("Kind");
        UpdatePropertyEnabled("CavityHeight");
        UpdatePropertyEnabled("ArcApproximation");
        UpdatePropertyEnabled("Area");
        UpdatePropertyEnabled("X");
        UpdatePropertyEnabled("Y");
        UpdatePropertyEnabled("Locked");
        UpdatePropertyEnabled("PolySegments");
        UpdatePropertyEnabled("PasteMaskExpansionMode");
        UpdatePropertyEnabled("PasteMaskExpansionEnabled");
        UpdatePropertyEnabled("PasteMaskExpansion");
        UpdatePropertyEnabled("SolderMaskExpansionMode");
        UpdatePropertyEnabled("SolderMaskExpansionEnabled");
        UpdatePropertyEnabled("SolderMaskExpansion");
        UpdatePropertyEnabled("IsKeepoutForVia");
        UpdatePropertyEnabled("IsKeepoutForTrack");
        UpdatePropertyEnabled("IsKeepoutForCopper");
        UpdatePropertyEnabled("IsKeepoutForSmdPad");
        UpdatePropertyEnabled("IsKeepoutForThPad");
        UpdatePropertyEnabled("Net");
        break;
      case "Kind":
        UpdatePropertyVisible("Net");
        UpdatePropertyVisible("NetClassName");
        UpdatePropertyVisible("NetLength");
        UpdatePropertyVisible("Layer");
        UpdatePropertyVisible("CavityHeight");
        break;
      case "Keepout":
        UpdatePropertyVisible("Kind");
        break;
    }
  }

  private TRegionKind? GetRegionKind()
  {
    var property = ViewModel.GetPropertyByName("Kind");

    if (property != null)
    {
      return (TRegionKind)property.Value;
    }

    return null;
  }

  private bool GetIsKeepout()
  {
    var property = ViewModel.GetPropertyByName("Keepout");

    return property != null && (bool)property.Value;
  }

  private bool GetIsKeepoutDefined()
  {
    var property = ViewModel.GetPropertyByName("Keepout");

    return property != null && property.ValueDefined;
  }

  public override void SetInitialState()
  {
    // Runs each trigger case of UpdateDependentProperties once so the enabled and visible states
    // start out matching the current values.
    UpdateDependentProperties("IsLockPrimitive");
    UpdateDependentProperties("Keepout");
    UpdateDependentProperties("Kind");

    UpdatePropertyVisible("SnapPoints");
    UpdatePropertyVisible("ArcApproximation");
    UpdatePropertyVisible("Area");
    UpdatePropertyVisible("X");
    UpdatePropertyVisible("Y");
    UpdatePropertyVisible("Locked");
    UpdatePropertyVisible("PolySegments");
    UpdatePropertyVisible("PasteMaskExpansionMode");
    UpdatePropertyVisible("PasteMaskExpansionEnabled");
    UpdatePropertyVisible("PasteMaskExpansion");
    UpdatePropertyVisible("SolderMaskExpansionMode");
    UpdatePropertyVisible("SolderMaskExpansionEnabled");
    UpdatePropertyVisible("SolderMaskExpansion");
  }

  public override void ViewModelPropertyChanged(string propertyName)
  {
    // Of the trigger names handled by UpdateDependentProperties, only IsLockPrimitive is forwarded
    // from this hook.
    switch (propertyName)
    {
      case "IsLockPrimitive":
        UpdateDependentProperties(propertyName);
        break;
    }
  }

  private bool Is3DRoutedBoard()
  {
    // Only the first data object is consulted. If the view model has no data objects or is of
    // another type, or if its board does not implement IPCB_Board3D, the board counts as not 3D
    // routed.
    IPCB_Board board = null;

    if (ViewModel is PcbRegionViewModel pcbRegionViewModel)
    {
      var pcbRegionDataObject = pcbRegionViewModel?.DataObjects?.FirstOrDefault();
      board = pcbRegionDataObject?.GetBoard();
    }
    else if (ViewModel is BaseCombinedSelectionViewModel combinedSelectionViewModel)
    {
      // In a combined selection the first object must be a PCB data object; any other type leaves
      // the board null.
      var dataObject = combinedSelectionViewModel?.DataObjects?.FirstOrDefault();

      if (dataObject is BasePcbDataObject pcbDataObject)
      {
        board = pcbDataObject.GetBoard();
      }
    }

    var board3D = board as IPCB_Board3D;
    return board3D is not null && board3D.Is3DRouted();
  }
}
