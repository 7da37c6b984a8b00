using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    #region

    #endregion

    /// <summary>
    /// POD fo PCB view properties.
    /// </summary>
    public static class PcbPropertyProviderViewConstants
    {
        /// <summary>
        /// Constant for keepout header caption.
        /// </summary>
        public const string KeepoutCaption = "Keepout";

        /// <summary>
        /// Constant for track header caption.
        /// </summary>
        public const string TrackCaption = "Track";

        /// <summary>
        /// Constant for arc header caption.
        /// </summary>
        public const string ArcCaption = "Arc";

        /// <summary>
        /// Constant for fill header caption.
        /// </summary>
        public const string FillCaption = "Fill";

        /// <summary>
        /// Constant for region header caption.
        /// </summary>
        public const string RegionCaption = "Region";

        /// <summary>
        /// Constant for Wirebond header caption.
        /// </summary>
        public const string WirebondCaption = "Bond Wire";

        /// <summary> Constant for layer not selected. </summary>
        public const string NoLayerSelected = "No Layer";

        /// <summary>
        /// Constant for no net selected.
        /// </summary>
        public const string NoNetSelected = "No Net";
    }
}
