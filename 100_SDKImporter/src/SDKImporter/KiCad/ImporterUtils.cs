using DXP;

namespace SDKImporter.KiCad
{
    public static class ImporterUtils
    {
        /// <summary>
        /// The host runs as the KiCad viewer, which shows designs in KiCad's own look.
        /// </summary>
        public static bool IsKiCadViewer()
        {
            return GlobalVars.Client?.ProductInfo()?.SupportsUIFeature("KiCadViewer", false) ?? false;
        }

        public static bool InNoGuiMode()
        {
            return GlobalVars.Client?.ProductInfo()?.SupportsUIFeature("NoGUI", false) ?? false;
        }
    }
}
