/*
 * Gathers the pad property names as string constants, each taken with nameof from PcbPadViewModel,
 * so code that enables, shows or refreshes pad properties by name refers to one place. Renaming or
 * removing a view model property breaks the build here instead of leaving a stale string behind.
 * Because the names are const, they can serve as switch labels and attribute arguments.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Names of the pad properties of PcbPadViewModel that the pad behaviours enable, show and update.
    /// </summary>
    public static class PadPropertyNames
    {
        /// <summary>
        /// This resolves to "BottomCounterHoleFeature", the same text PadCounterholeFeatureBehavior
        /// builds from its Bottom prefix and "CounterHoleFeature"; the Size, Depth and Angle rows
        /// append a suffix to it.
        /// </summary>
        public const string BottomCounterHoleFeature = nameof(PcbPadViewModel.BottomCounterHoleFeature);
        public const string DaisyChainStyle = nameof(PcbPadViewModel.DaisyChainStyle);
        public const string HoleNegativeTolerance = nameof(PcbPadViewModel.HoleNegativeTolerance);
        public const string HolePositiveTolerance = nameof(PcbPadViewModel.HolePositiveTolerance);
        /// <summary>
        /// The constants are sorted alphabetically; the order has no effect on behaviour.
        /// </summary>
        public const string HoleRotation = nameof(PcbPadViewModel.HoleRotation);
        public const string HoleSize = nameof(PcbPadViewModel.HoleSize);
        public const string HoleType = nameof(PcbPadViewModel.HoleType);
        public const string HoleWidth = nameof(PcbPadViewModel.HoleWidth);
        public const string IsLinkedToLibrary = nameof(PcbPadViewModel.IsLinkedToLibrary);
        public const string IsLockPrimitive = nameof(PcbPadViewModel.IsLockPrimitive);
        public const string IsModernPadUI = nameof(PcbPadViewModel.IsModernPadUI);
        public const string IsMultiModeView = nameof(PcbPadViewModel.IsMultiModeView);
        public const string IsPlacing = nameof(PcbPadViewModel.IsPlacing);
        public const string IsPreviewShown = nameof(PcbPadViewModel.IsPreviewShown);
        public const string IsSelectedMultiLayer = nameof(PcbPadViewModel.IsSelectedMultiLayer);
        public const string IsTentingBottom = nameof(PcbPadViewModel.IsTentingBottom);
        public const string IsTentingTop = nameof(PcbPadViewModel.IsTentingTop);
        public const string JumperID = nameof(PcbPadViewModel.JumperID);
        public const string Layer = nameof(PcbPadViewModel.Layer);
        public const string LayerSizesAndShapes = nameof(PcbPadViewModel.LayerSizesAndShapes);
        public const string Locked = nameof(PcbPadViewModel.Locked);
        public const string Mode = nameof(PcbPadViewModel.Mode);
        public const string Name = nameof(PcbPadViewModel.Name);
        public const string Net = nameof(PcbPadViewModel.Net);
        public const string PadOffsetAllLayersCaption = nameof(PcbPadViewModel.PadOffsetAllLayersCaption);
        public const string PadViaLibraryName = nameof(PcbPadViewModel.PadViaLibraryName);
        public const string PadViaTemplate = nameof(PcbPadViewModel.PadViaTemplate);
        public const string PasteMaskExpansionEnabled = nameof(PcbPadViewModel.PasteMaskExpansionEnabled);
        public const string PasteMaskExpansionMode = nameof(PcbPadViewModel.PasteMaskExpansionMode);
        public const string PasteMaskExpansionPercent = nameof(PcbPadViewModel.PasteMaskExpansionPercent);
        public const string PinPackageLength = nameof(PcbPadViewModel.PinPackageLength);
        public const string Plated = nameof(PcbPadViewModel.Plated);
        public const string PropagationDelay = nameof(PcbPadViewModel.PropagationDelay);
        public const string Rotation = nameof(PcbPadViewModel.Rotation);
        public const string SolderMaskExpansionBottom = nameof(PcbPadViewModel.SolderMaskExpansionBottom);
        public const string SolderMaskExpansionFromHoleEdge = nameof(PcbPadViewModel.SolderMaskExpansionFromHoleEdge);
        public const string SolderMaskExpansionMode = nameof(PcbPadViewModel.SolderMaskExpansionMode);
        public const string SolderMaskExpansionTop = nameof(PcbPadViewModel.SolderMaskExpansionTop);
        /// <summary>
        /// This resolves to "TopCounterHoleFeature", the same text PadCounterholeFeatureBehavior
        /// builds from its Top prefix; a rename on either side breaks the match between them.
        /// </summary>
        public const string TopCounterHoleFeature = nameof(PcbPadViewModel.TopCounterHoleFeature);
        /// <summary>
        /// This names a member like the others; nothing here tells a command apart from a value.
        /// </summary>
        public const string UnlinkFromTemplateCommand = nameof(PcbPadViewModel.UnlinkFromTemplateCommand);
        public const string UseSameExpansions = nameof(PcbPadViewModel.UseSameExpansions);
        /// <summary>
        /// nameof gives only the member's simple name, so these are "X" and "Y"; any other view
        /// model's X or Y property yields the same string.
        /// </summary>
        public const string X = nameof(PcbPadViewModel.X);
        public const string XPadOffsetAllLayers = nameof(PcbPadViewModel.XPadOffsetAllLayers);
        public const string Y = nameof(PcbPadViewModel.Y);
        public const string YPadOffsetAllLayers = nameof(PcbPadViewModel.YPadOffsetAllLayers);
    }
}
