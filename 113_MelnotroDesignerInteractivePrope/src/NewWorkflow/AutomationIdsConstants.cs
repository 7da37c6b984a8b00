namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// Constants for automation ids.
    /// </summary>
    public static class AutomationIdsConstants
    {
        /// <summary>
        /// Constant for Delay automation id.
        /// </summary>
        public const string Delay = "Delay";

        /// <summary>
        /// Constant for Length automation id.
        /// </summary>
        public const string Length = "Length";

        /// <summary>
        /// Constant for MaxCurrent automation id.
        /// </summary>
        public const string MaxCurrent = "MaxCurrent";

        /// <summary>
        /// Constant for Resistance automation id.
        /// </summary>
        public const string Resistance = "Resistance";
    }
}
