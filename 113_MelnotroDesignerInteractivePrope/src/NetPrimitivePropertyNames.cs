/*
 * Holds, as constants, the names of properties on PcbNetPrimitiveViewModel. Each one is built with
 * nameof, so it always equals the current property name and follows a rename. Being constants,
 * they can serve as switch case labels and be compared against incoming property names.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Names of the net properties of PcbNetPrimitiveViewModel that PcbNetPrimitiveBehavior shows, hides and updates.
    /// </summary>
    public static class NetPrimitivePropertyNames
    {
        public const string DiffPairName = nameof(PcbNetPrimitiveViewModel.DiffPairName);
        public const string IsBaseNetInfoAvailable = nameof(PcbNetPrimitiveViewModel.IsBaseNetInfoAvailable);
        public const string IsDiffPairNameAvailable = nameof(PcbNetPrimitiveViewModel.IsDiffPairNameAvailable);
        public const string IsNetClassNameAvailable = nameof(PcbNetPrimitiveViewModel.IsNetClassNameAvailable);
        public const string IsNetInformationShown = nameof(PcbNetPrimitiveViewModel.IsNetInformationShown);
        public const string IsNetNameAvailable = nameof(PcbNetPrimitiveViewModel.IsNetNameAvailable);
        public const string IsSignalNameAvailable = nameof(PcbNetPrimitiveViewModel.IsSignalNameAvailable);
        public const string NetClassName = nameof(PcbNetPrimitiveViewModel.NetClassName);
        public const string SignalName = nameof(PcbNetPrimitiveViewModel.SignalName);
    }
}
