/*
 * Governs which pad properties can be edited and which are shown in the PCB pad property panel.
 * GetPropertyEnabled first applies the primitive lock through CheckLockPrimitiveProperty. It then
 * applies per-property rules built from the pad layer (through the injected layer helper), the
 * library link, the hole type and the paste-mask settings. GetPropertyVisible hides properties by
 * UI mode, layer count, defaults state and 3D routing. UpdateDependentProperties maps each changed
 * property to the properties whose enabled or visible state must be refreshed.
 * ViewModelPropertyChanged reacts to further changes, and SetInitialState runs the lock and
 * paste-mask refreshes before the visibility refreshes.
 */
using System.Linq;
using Melnotro.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbPadBehavior : BaseBehavior
    {
        /// <summary>
        /// Answers layer questions (multilayer, top, bottom) for the layer wrapper held in the
        /// Layer property. It is used by the enabled rules and by IsMultiLayer.
        /// </summary>
        private readonly ILayerHelperService layerHelperService;

        /// <summary>
        /// The layer helper is supplied by the caller and kept for the behavior's lifetime.
        /// </summary>
        public PcbPadBehavior(BaseViewModel viewModel, ILayerHelperService layerHelperService) : base(viewModel)
        {
            this.layerHelperService = layerHelperService;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // The lock check runs before every other rule. A locked pad therefore disables all
            // properties except the net and the four test-point flags, regardless of the cases
            // below.
            if (CheckLockPrimitiveProperty(propertyName))
                return false;
            
            bool enabled = true;

            switch (propertyName)
            {
                case PadPropertyNames.HoleSize:
                case PadPropertyNames.HoleType:
                case PadPropertyNames.HoleNegativeTolerance:
                case PadPropertyNames.HolePositiveTolerance:
                case PadPropertyNames.Plated:
                case PadPropertyNames.Mode:
                    {
                    // for multilayer pads only
                    enabled &= IsMultiLayer();

                    // Hole settings are editable only when the pad is not linked to a library and
                    // that link state is defined. A missing link property leaves the multilayer
                    // result unchanged. For example, a multilayer pad with IsLinkedToLibrary false
                    // and defined gives true && true, so the setting is enabled.
                    var isLinkedToLibrary = ViewModel.GetPropertyByName(PadPropertyNames.IsLinkedToLibrary);
                    if(isLinkedToLibrary != null)
                    {
                        bool isEnabled = !(bool)isLinkedToLibrary.Value && isLinkedToLibrary.ValueDefined;
                        enabled &= isEnabled;
                    }

                    return enabled;
                    }
                case "IsFabricationTestPointBottom":
                case "IsAssemblyTestPointBottom":
                    {
                        // A missing Layer property keeps these flags enabled. Otherwise a bottom
                        // flag needs a pad on the bottom layer or a multilayer pad, so a top-only
                        // pad disables it.
                        IViewModelProperty layerProperty = ViewModel.GetPropertyByName(PadPropertyNames.Layer);
                        if(layerProperty != null)
                        {
                            IBaseWrapper layer = (IBaseWrapper)layerProperty.Value;
                            bool isMultilayer = layerHelperService.IsMultiLayer(layer);
                            bool isOnBottom = layerHelperService.IsBottomLayer(layer);
                            enabled &= isOnBottom || isMultilayer;
                        }
                        return enabled;
                    }
                case "IsFabricationTestPointTop":
                case "IsAssemblyTestPointTop":
                    {
                        // Mirrors the bottom case: enabled for top-layer or multilayer pads, and
                        // also enabled when the Layer property is missing.
                        IViewModelProperty layerProperty = ViewModel.GetPropertyByName(PadPropertyNames.Layer);
                        if (layerProperty != null)
                        {
                            IBaseWrapper layer = (IBaseWrapper)layerProperty.Value;
                            bool isMultilayer = layerHelperService.IsMultiLayer(layer);
                            bool isOnTop = layerHelperService.IsTopLayer(layer);
                            enabled &= isOnTop || isMultilayer;
                        }
                        return enabled;
                    }                 
                case PadPropertyNames.HoleWidth:
                case PadPropertyNames.HoleRotation:
                    {
                        // for multilayer pads only
                        enabled &= IsMultiLayer();
                        // Width and rotation need all three conditions: a multilayer pad, an
                        // elongated or rounded hole, and an unlinked, defined library state. Any
                        // other hole type disables both.
                        var holeTypeProperty = ViewModel.GetPropertyByName(PadPropertyNames.HoleType);
                        if (holeTypeProperty != null)
                        {
                            TExtendedHoleType holeType = (TExtendedHoleType)holeTypeProperty.Value;
                            // Only activate selected properties for the corresponding hole types
                            enabled &= (holeType == TExtendedHoleType.eHoleType_Elongated || holeType == TExtendedHoleType.eHoleType_Rounded);
                        }

                        var property = ViewModel.GetPropertyByName(PadPropertyNames.IsLinkedToLibrary);
                        if (property != null)
                        {
                            var isLinkedToLibrary = (bool) property.Value;
                            enabled &= (!isLinkedToLibrary && property.ValueDefined);
                        }
                        return enabled;
                     }
                case PadPropertyNames.XPadOffsetAllLayers:
                case PadPropertyNames.YPadOffsetAllLayers:
                    {
                        // Pad offsets depend only on the library link, not on the layer. A missing
                        // link property leaves them enabled.
                        var property =ViewModel.GetPropertyByName(PadPropertyNames.IsLinkedToLibrary);
                        if (property != null)
                        {
                            var isLinkedToLibrary = (bool)property.Value;
                            enabled &= (!isLinkedToLibrary && property.ValueDefined);
                        }
                        return enabled;
                    }
                case PadPropertyNames.PasteMaskExpansionPercent:
                    {
                        // Starts from a global helper setting rather than true, so when that
                        // setting is off the percentage stays disabled whatever the mode. It also
                        // needs a user-defined expansion mode and an enabled paste mask, and each
                        // of those checks is skipped when its property is missing.
                        enabled = PcbHelper.IsPad_PasteMask_Percentage();

                        IViewModelProperty property = ViewModel.GetPropertyByName(PadPropertyNames.PasteMaskExpansionMode);
                        if (property != null)
                        {
                            TMaskExpansionMode PasteMaskExpansionMode = (TMaskExpansionMode)property.Value;
                            enabled &= (PasteMaskExpansionMode == TMaskExpansionMode.eMaskExpansionMode_UserDefined);
                        }

                        property = ViewModel.GetPropertyByName(PadPropertyNames.PasteMaskExpansionEnabled);
                        if (property != null)
                        {
                            bool hasPasteMask = (bool)property.Value;
                            enabled &= hasPasteMask;
                        }
                        return enabled;
                    }
            }
            // Names without a case here are enabled once they pass the lock check.
            return true;

        }

        private bool CheckLockPrimitiveProperty(string propertyName)
        {
            // A null view model, a missing lock property or a null value all resolve to true, so
            // an unknown lock state counts as locked.
            var isLockPrimitiveProperty = (bool?)ViewModel?.GetPropertyByName(PadPropertyNames.IsLockPrimitive)?.Value ?? true;
            // The net and the four test-point flags are exempt and stay editable on a locked pad.
            // Every other name is reported as locked.
            if (isLockPrimitiveProperty && propertyName != PadPropertyNames.Net && propertyName != "IsFabricationTestPointBottom" && propertyName != "IsAssemblyTestPointBottom" && propertyName != "IsFabricationTestPointTop" && propertyName != "IsAssemblyTestPointTop")
                return true;
            return false;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool visible = true;

            switch (propertyName)
            {
                case PadPropertyNames.IsSelectedMultiLayer:
                    // In the modern pad UI the multi-stack mode view alone decides. The search and
                    // layer checks below apply only to the other UI.
                    if (IsModernPadUiView())
                    {
                        return IsMultiStackModesView();
                    }
                    // When the property takes part in search and is not visible there, it stays
                    // hidden without the layer being consulted.
                    if (IsSearchableProperty(propertyName))
                    {
                        visible &= IsVisibleProperty(propertyName);
                        if (visible == false)
                            break;
                    }
                    // for multilayer pads only
                    visible &= IsMultiLayer();
                    break;
                case PadPropertyNames.LayerSizesAndShapes:
                    if (IsSearchableProperty(propertyName))
                    {
                        visible &= IsVisibleProperty(propertyName);
                        if (visible == false)
                            break;
                    }
                    // The layer table shows only when Mode has a defined value, so an undefined
                    // mode hides it.
                    visible &= IsPropertyValueDefined(PadPropertyNames.Mode);
                    break;
                case PadPropertyNames.IsPreviewShown:
                    // Hidden when IsPrimitiveDefaults exists and is true. Otherwise the default of
                    // true stands.
                    IViewModelProperty property = ViewModel.GetPropertyByName("IsPrimitiveDefaults");
                    if (property != null)
                        if ((bool)property.Value)
                            return false;
                    break;
                case PadPropertyNames.PasteMaskExpansionEnabled:
                    // Both paste-mask visibility rules come from global helper settings, not from
                    // this pad's values.
                    visible = PcbHelper.IsPad_NoPasteMask();
                    break;
                case PadPropertyNames.PasteMaskExpansionPercent:
                    visible = PcbHelper.IsPad_PasteMask_Percentage();
                    break;
                case PadPropertyNames.Layer:
                    // Layer is hidden on a board that reports being 3D routed. Is3DRoutedBoard
                    // shows how the board is found.
                    if (Is3DRoutedBoard())
                    {
                        visible = false;
                    }
                    break;
                case PadPropertyNames.PasteMaskExpansionMode:
                case PadPropertyNames.SolderMaskExpansionTop:
                case PadPropertyNames.SolderMaskExpansionMode:
                    // These mask settings follow the same modern-UI rule as IsSelectedMultiLayer
                    // and are visible otherwise.
                    if (IsModernPadUiView())
                    {
                        return IsMultiStackModesView();
                    }
                    break;
            }

            return visible;
        }

        private bool IsModernPadUiView()
        {
            var property = ViewModel.GetPropertyByName(PadPropertyNames.IsModernPadUI);
            // The pattern match gives false for a missing property or a non-bool value, so no cast
            // can fail here.
            return property?.Value is bool isModernUi && isModernUi;
        }

        private bool IsMultiStackModesView()
        {
            var property = ViewModel.GetPropertyByName(PadPropertyNames.IsMultiModeView);
            return property?.Value is bool isModernUi && isModernUi;
        }

        /// <summary>
        /// For a combined selection, the layer is read from the first inner pad view model. If
        /// there is none, the result is true, so multilayer-only properties are not blocked.
        /// Otherwise the pad's own Layer property must exist, have a defined value and be
        /// multilayer.
        /// </summary>
        private bool IsMultiLayer()
        {
            // In case of PCB Multiple Items Assigner
            if (ViewModel is BaseCombinedSelectionViewModel combinedViewModel)
            {
                var vm = combinedViewModel.InnerViewModels?.FirstOrDefault(x => x is PcbPadViewModel) as PcbPadViewModel;
                if (vm != null)
                {
                    var layerProperty = vm.GetPropertyByName(PadPropertyNames.Layer);
                    return layerProperty != null && layerProperty.ValueDefined && layerHelperService.IsMultiLayer((IBaseWrapper)layerProperty.Value);
                }

                return true;
            }

            var property = ViewModel.GetPropertyByName(PadPropertyNames.Layer);
            return property != null && property.ValueDefined && layerHelperService.IsMultiLayer((IBaseWrapper)property.Value);
        }

        /// <summary>
        /// Update the visibility of properties that are dependent 
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // A lock change refreshes the enabled state of the pad's editable properties. This
                // includes the exempt net and test-point names, so they also reflect the new lock.
                case PadPropertyNames.IsLockPrimitive:
                    UpdatePropertyEnabled(PadPropertyNames.Name);
                    UpdatePropertyEnabled(PadPropertyNames.Layer);
                    UpdatePropertyEnabled(PadPropertyNames.DaisyChainStyle);
                    UpdatePropertyEnabled(PadPropertyNames.PropagationDelay);
                    UpdatePropertyEnabled(PadPropertyNames.PinPackageLength);
                    UpdatePropertyEnabled(PadPropertyNames.JumperID);
                    UpdatePropertyEnabled(PadPropertyNames.PadViaTemplate);
                    UpdatePropertyEnabled(PadPropertyNames.PadViaLibraryName);
                    UpdatePropertyEnabled(PadPropertyNames.UnlinkFromTemplateCommand);
                    UpdatePropertyEnabled(PadPropertyNames.X);
                    UpdatePropertyEnabled(PadPropertyNames.Y);
                    UpdatePropertyEnabled(PadPropertyNames.Rotation);
                    UpdatePropertyEnabled(PadPropertyNames.Locked);
                    UpdatePropertyEnabled(PadPropertyNames.IsSelectedMultiLayer);
                    UpdatePropertyEnabled(PadPropertyNames.Mode);
                    UpdatePropertyEnabled(PadPropertyNames.HoleType);
                    UpdatePropertyEnabled(PadPropertyNames.HoleSize);
                    UpdatePropertyEnabled(PadPropertyNames.XPadOffsetAllLayers);
                    UpdatePropertyEnabled(PadPropertyNames.YPadOffsetAllLayers);
                    UpdatePropertyEnabled(PadPropertyNames.HolePositiveTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HoleNegativeTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HoleWidth);
                    UpdatePropertyEnabled(PadPropertyNames.HoleRotation);
                    UpdatePropertyEnabled(PadPropertyNames.Plated);
                    UpdatePropertyEnabled(PadPropertyNames.PasteMaskExpansionMode);
                    UpdatePropertyEnabled(PadPropertyNames.SolderMaskExpansionMode);
                    UpdatePropertyEnabled(PadPropertyNames.TopCounterHoleFeature);
                    UpdatePropertyEnabled(PadPropertyNames.BottomCounterHoleFeature);
                    UpdatePropertyEnabled(PadPropertyNames.LayerSizesAndShapes);
                    UpdatePropertyEnabled(PadPropertyNames.IsTentingTop);
                    UpdatePropertyEnabled(PadPropertyNames.IsTentingBottom);
                    UpdatePropertyEnabled(PadPropertyNames.SolderMaskExpansionTop);
                    UpdatePropertyEnabled(PadPropertyNames.UseSameExpansions);
                    UpdatePropertyEnabled(PadPropertyNames.SolderMaskExpansionBottom);
                    UpdatePropertyEnabled(PadPropertyNames.SolderMaskExpansionFromHoleEdge);
                    UpdatePropertyEnabled(PadPropertyNames.Net);
                    UpdatePropertyEnabled("IsFabricationTestPointBottom");
                    UpdatePropertyEnabled("IsAssemblyTestPointBottom");
                    UpdatePropertyEnabled("IsFabricationTestPointTop");
                    UpdatePropertyEnabled("IsAssemblyTestPointTop");
                    break;
                case PadPropertyNames.Layer:
                    // A layer change affects the multilayer-dependent hole settings, the top and
                    // bottom test-point flags, and the tenting flags.
                    UpdatePropertyEnabled(PadPropertyNames.HoleSize);
                    UpdatePropertyEnabled(PadPropertyNames.HoleNegativeTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HolePositiveTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HoleType);
                    UpdatePropertyEnabled(PadPropertyNames.Plated);
                    UpdatePropertyEnabled(PadPropertyNames.Mode);
                    UpdatePropertyEnabled("IsFabricationTestPointBottom");
                    UpdatePropertyEnabled("IsAssemblyTestPointBottom");
                    UpdatePropertyEnabled("IsFabricationTestPointTop");
                    UpdatePropertyEnabled("IsAssemblyTestPointTop");
                    UpdatePropertyEnabled(PadPropertyNames.IsTentingTop);
                    UpdatePropertyEnabled(PadPropertyNames.IsTentingBottom);
                    // The Mode value is reloaded and IsSelectedMultiLayer visibility is updated
                    // after the enabled states. RefreshView comes last, so the view is redrawn
                    // once with all of these changes.
                    ReloadPropertyValue(PadPropertyNames.Mode);
                    UpdatePropertyVisible(PadPropertyNames.IsSelectedMultiLayer);
                    ViewModel.RefreshView();
                    break;
                case PadPropertyNames.HoleType:
                    UpdatePropertyEnabled(PadPropertyNames.HoleWidth);
                    UpdatePropertyEnabled(PadPropertyNames.HoleRotation);
                    break;
                case PadPropertyNames.IsLinkedToLibrary:
                    // This refresh list matches the enabled rules that check IsLinkedToLibrary:
                    // hole settings, plating, mode and pad offsets.
                    UpdatePropertyEnabled(PadPropertyNames.HoleWidth);
                    UpdatePropertyEnabled(PadPropertyNames.HoleRotation);
                    UpdatePropertyEnabled(PadPropertyNames.HoleSize);
                    UpdatePropertyEnabled(PadPropertyNames.HoleNegativeTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HolePositiveTolerance);
                    UpdatePropertyEnabled(PadPropertyNames.HoleType);
                    UpdatePropertyEnabled(PadPropertyNames.Plated);
                    UpdatePropertyEnabled(PadPropertyNames.Mode);
                    UpdatePropertyEnabled(PadPropertyNames.XPadOffsetAllLayers);
                    UpdatePropertyEnabled(PadPropertyNames.YPadOffsetAllLayers);
                    break;
                case PadPropertyNames.IsPreviewShown:               
                    UpdatePropertyVisible(PadPropertyNames.IsPreviewShown);
                    break;
                case PadPropertyNames.PadViaTemplate:
                    UpdatePropertyEnabled(PadPropertyNames.HoleSize);
                    break;
                case PadPropertyNames.PasteMaskExpansionMode:
                // Both inputs of the percentage's enabled rule lead to its refresh.
                case PadPropertyNames.PasteMaskExpansionEnabled:
                    UpdatePropertyEnabled(PadPropertyNames.PasteMaskExpansionPercent);
                    break;
            }
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // A Mode change refreshes both the visibility of LayerSizesAndShapes, which depends on
            // Mode being defined, and its possible values. Nothing happens when that property is
            // missing.
            if (propertyName == PadPropertyNames.Mode)
            {
                var property = ViewModel.GetPropertyByName(PadPropertyNames.LayerSizesAndShapes);
                if (property != null)
                {
                    UpdatePropertyVisible(PadPropertyNames.LayerSizesAndShapes);
                    ViewModel.UpdatePossibleValues(property);
                }
            }

            if (propertyName == PadPropertyNames.XPadOffsetAllLayers || propertyName == PadPropertyNames.YPadOffsetAllLayers)
            {
                // The combined offset caption is a separate property, so a change to either offset
                // raises its change event.
                ViewModel.EmitPropertyChangedEvent(PadPropertyNames.PadOffsetAllLayersCaption);
            }

            if (propertyName == PadPropertyNames.IsPlacing || propertyName == PadPropertyNames.IsLinkedToLibrary)
            {
                // Per-layer rows are enabled only when the pad is not linked and the link state is
                // defined, the same rule as for the hole settings.
                var property = ViewModel.GetPropertyByName(PadPropertyNames.IsLinkedToLibrary);
                if (property != null)
                {
                    var isLinked = (bool)property.Value;
                    LayersEnabled(!isLinked && property.ValueDefined);
                }
            }
            
            if (propertyName == PadPropertyNames.IsLockPrimitive)
            {
                // Reuses the lock case of UpdateDependentProperties, so live lock changes and
                // SetInitialState refresh the same set.
                UpdateDependentProperties(PadPropertyNames.IsLockPrimitive);
            }
        }

        #region Helper methods

        /// <summary>
        /// Only a single pad view model has layer rows to toggle. For a combined selection this
        /// does nothing.
        /// </summary>
        private void LayersEnabled(bool enabled)
        {
            if (ViewModel is PcbPadViewModel vm)
            {
                foreach (IPcbPadLayerWrapper layer in vm.LayerSizesAndShapes)
                {
                    layer.IsEnabled = enabled;
                }
            }
        }
        #endregion

        public override void SetInitialState()
        {
            // Enabled states from the lock and from the paste-mask percentage are refreshed first.
            // Each visibility rule is then applied once.
            UpdateDependentProperties(PadPropertyNames.IsLockPrimitive);
            UpdateDependentProperties(PadPropertyNames.PasteMaskExpansionMode);
            UpdatePropertyVisible(PadPropertyNames.IsSelectedMultiLayer);
            UpdatePropertyVisible(PadPropertyNames.LayerSizesAndShapes);
            UpdatePropertyVisible(PadPropertyNames.IsPreviewShown);
            UpdatePropertyVisible(PadPropertyNames.PasteMaskExpansionEnabled);
            UpdatePropertyVisible(PadPropertyNames.PasteMaskExpansionPercent);
            UpdatePropertyVisible(PadPropertyNames.PasteMaskExpansionMode);
            UpdatePropertyVisible(PadPropertyNames.SolderMaskExpansionMode);
            UpdatePropertyVisible(PadPropertyNames.SolderMaskExpansionTop);
            UpdatePropertyVisible(PadPropertyNames.Layer);
        }

        private bool Is3DRoutedBoard()
        {
            // The board comes from the first data object only. It stays null, and the result is
            // false, for any other view model type or when a combined selection's first object is
            // not a PCB data object.
            IPCB_Board? board = null;
            if (ViewModel is PcbPadViewModel vm)
            {
                board = vm.DataObjects?.FirstOrDefault()?.GetBoard();
            }
            else if (ViewModel is BaseCombinedSelectionViewModel combinedViewModel)
            {
                var firstDataObject = combinedViewModel.DataObjects?.FirstOrDefault();
                if (firstDataObject is BasePcbDataObject pcbDataObject)
                {
                    board = pcbDataObject.GetBoard();
                }
            }
            // Only a board of the 3D type can report 3D routing. Any other board counts as not 3D
            // routed.
            if (board is IPCB_Board3D board3d)
            {
                return board3d.Is3DRouted();
            }
            return false;
        }
    }
}
