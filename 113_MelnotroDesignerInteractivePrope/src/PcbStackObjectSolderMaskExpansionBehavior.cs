/*
 * Works out which solder-mask expansion fields of a PCB stack object can be edited. The inputs are
 * the expansion mode, the selected layer, the two tenting flags and whether top and bottom share
 * one expansion. GetPropertyEnabled reads each input through ViewModel.GetPropertyByName.
 * UpdateDependentProperties names the fields to re-evaluate after an input changes, and
 * SetInitialState runs the mode branch once to set all six fields. When UseSameExpansions is
 * switched on in Manual mode while the bottom value differs from the top, ViewModelPropertyChanged
 * replaces the bottom value with one that refers to the top property.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbStackObjectSolderMaskExpansionBehavior : BaseBehavior
    {
        /// <summary>
        /// Answers whether a layer is multilayer, top or bottom. These answers gate the hole-edge,
        /// tenting and bottom-expansion fields.
        /// </summary>
        private readonly ILayerHelperService layerHelperService;

        public PcbStackObjectSolderMaskExpansionBehavior(BaseViewModel viewModel, ILayerHelperService layerHelperService)
            : base(viewModel)
        {
            this.layerHelperService = layerHelperService;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Null when the view model has no SolderMaskExpansionMode property. Every case below
            // treats null like Manual, so a missing mode never disables a field by itself.
            var solderMaskExpansionMode = GetSolderMaskExpansionMode();
            // Null when there is no Layer property or its value is null. All layer checks are then
            // skipped and only the mode decides.
            var layer = (IBaseWrapper)ViewModel.GetPropertyByName("Layer")?.Value;

            switch (propertyName)
            {
                case "UseSameExpansions":
                    return solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;

                // Hole-edge expansion also needs a multilayer layer. Example: Manual mode on a
                // top-only layer gives IsMultiLayer false, so the field is disabled.
                case "SolderMaskExpansionFromHoleEdge":
                    var solderMaskExpansionFromHoleEdgeVisible = solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;

                    if (layer != null)
                    {
                        solderMaskExpansionFromHoleEdgeVisible &= layerHelperService.IsMultiLayer(layer);
                    }

                    return solderMaskExpansionFromHoleEdgeVisible;

                // Example: Manual mode on a bottom layer keeps bottom tenting enabled, while a
                // top-only layer disables it. The layer is only queried when the mode already
                // allows the field.
                case "IsTentingBottom":
                    var isTentingBottomVisible = solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;

                    if (isTentingBottomVisible && layer != null)
                    {
                        isTentingBottomVisible &= layerHelperService.IsMultiLayer(layer) || layerHelperService.IsBottomLayer(layer);
                    }

                    return isTentingBottomVisible;

                case "IsTentingTop":
                    var isTentingTopVisible = solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;

                    if (isTentingTopVisible && layer != null)
                    {
                        isTentingTopVisible &= layerHelperService.IsMultiLayer(layer) || layerHelperService.IsTopLayer(layer);
                    }

                    return isTentingTopVisible;

                // The top expansion is not checked against the layer here. Only the mode and
                // IsTentingTop matter, and a tented top disables it.
                case "SolderMaskExpansionTop":
                    var solderMaskExpansionTopVisible = solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;
                    var isTentingTop = ViewModel.GetPropertyByName("IsTentingTop");

                    if (isTentingTop != null)
                    {
                        var isTingTopVal = !(bool)isTentingTop.Value;
                        solderMaskExpansionTopVisible &= isTingTopVal;
                    }

                    return solderMaskExpansionTopVisible;

                // The checks run in order: mode, then layer, then tenting, then UseSameExpansions.
                // A failed layer check returns at once without reading the other properties.
                case "SolderMaskExpansionBottom":
                    var solderMaskExpansionBottomVisible = solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual || !solderMaskExpansionMode.HasValue;

                    if (layer != null)
                    {
                        solderMaskExpansionBottomVisible &= layerHelperService.IsMultiLayer(layer) || layerHelperService.IsBottomLayer(layer);

                        if (!solderMaskExpansionBottomVisible)
                        {
                            return solderMaskExpansionBottomVisible;
                        }
                    }

                    var isTentingBottom = ViewModel.GetPropertyByName("IsTentingBottom");

                    if (isTentingBottom != null)
                    {
                        var isTentingBottomVal = !(bool)isTentingBottom.Value;
                        solderMaskExpansionBottomVisible &= isTentingBottomVal;
                    }

                    // While top and bottom share one expansion, the bottom field is disabled.
                    // Example: Manual, multilayer, IsTentingBottom false, UseSameExpansions true
                    // gives false.
                    var useSameExpansions = ViewModel.GetPropertyByName("UseSameExpansions");
                    if (useSameExpansions != null)
                    {
                        var useSameExpansionsVaL = (bool)useSameExpansions.Value;
                        solderMaskExpansionBottomVisible &= !useSameExpansionsVaL;
                    }

                    return solderMaskExpansionBottomVisible;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns null instead of a default mode when the property is absent. The unboxing cast
        /// requires the stored value to be this enum type.
        /// </summary>
        private RT_PCB.TMaskExpansionMode? GetSolderMaskExpansionMode()
        {
            RT_PCB.TMaskExpansionMode? solderMaskExpansionMode = null;
            var solderMaskExpansionModeProp = ViewModel.GetPropertyByName("SolderMaskExpansionMode");
            if (solderMaskExpansionModeProp != null)
            {
                solderMaskExpansionMode = (RT_PCB.TMaskExpansionMode)solderMaskExpansionModeProp.Value;
            }

            return solderMaskExpansionMode;
        }

        /// <summary>
        /// Maps a changed input to the fields whose enabled state depends on it. A new dependency
        /// added to GetPropertyEnabled needs a matching entry here, or that field keeps its old
        /// state.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "SolderMaskExpansionMode":
                    UpdatePropertyEnabled("SolderMaskExpansionFromHoleEdge");
                    UpdatePropertyEnabled("UseSameExpansions");
                    UpdatePropertyEnabled("SolderMaskExpansionTop");
                    UpdatePropertyEnabled("SolderMaskExpansionBottom");
                    UpdatePropertyEnabled("IsTentingTop");
                    UpdatePropertyEnabled("IsTentingBottom");
                    break;

                case "UseSameExpansions":
                    UpdatePropertyEnabled("SolderMaskExpansionBottom");
                    break;

                case "Layer":
                    UpdatePropertyEnabled("IsTentingTop");
                    UpdatePropertyEnabled("IsTentingBottom");
                    UpdatePropertyEnabled("SolderMaskExpansionFromHoleEdge");
                    UpdatePropertyEnabled("UseSameExpansions");
                    UpdatePropertyEnabled("SolderMaskExpansionTop");
                    UpdatePropertyEnabled("SolderMaskExpansionBottom");
                    break;

                case "IsTentingBottom":
                    UpdatePropertyEnabled("SolderMaskExpansionBottom");
                    break;

                case "IsTentingTop":
                    UpdatePropertyEnabled("SolderMaskExpansionTop");
                    break;
            }
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // The base handling runs first, and the value rewrite below runs after it.
            base.ViewModelPropertyChanged(propertyName);

            switch (propertyName)
            {
                case "UseSameExpansions":
                    var solderMaskExpansionMode = GetSolderMaskExpansionMode();
                    // All three must hold: Manual mode, UseSameExpansions now true, and bottom and
                    // top values not equal by Equals. If they are already equal, nothing is
                    // written.
                    if (solderMaskExpansionMode == RT_PCB.TMaskExpansionMode.Manual
                        && (bool)(ViewModel.GetPropertyByName("UseSameExpansions").Value)
                        && !Equals((SmartNumericValue<int>)ViewModel.GetPropertyByName("SolderMaskExpansionBottom").Value, (SmartNumericValue<int>)ViewModel.GetPropertyByName("SolderMaskExpansionTop").Value))
                    {
                        // The new value names the top property and is flagged IsDependsOnProperty.
                        // Assigning it to the bottom property replaces whatever bottom value was
                        // there.
                        var newSmartValue = new SmartNumericValue<int>("SolderMaskExpansionTop") { IsDependsOnProperty = true };
                        ViewModel.GetPropertyByName("SolderMaskExpansionBottom").Value = newSmartValue;
                    }

                    break;
            }
        }

        /// <summary>
        /// The SolderMaskExpansionMode branch refreshes every field this behavior controls, so it
        /// serves as the full initial pass.
        /// </summary>
        public override void SetInitialState()
        {
            UpdateDependentProperties("SolderMaskExpansionMode");
        }
    }
}
