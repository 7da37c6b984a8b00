namespace BrivoMex.Common.DocumentViews
{
    public static class SimulationConsts
    {
        /// <summary>
        /// The plug-in registry id of the mixed-signal simulation extension.
        /// </summary>
        public const string MixedSimExtensionName = "MixedSim";

        /// <summary>
        /// The integrated library of generic simulation components; its data files are located as
        /// "Simulation Generic Components:...".
        /// </summary>
        public static string SimulationGenericsLibraryPath => DXP.Utils.MelnotroSystemPath + @"Library\Simulation\Simulation Generic Components.IntLib";
    }
}
