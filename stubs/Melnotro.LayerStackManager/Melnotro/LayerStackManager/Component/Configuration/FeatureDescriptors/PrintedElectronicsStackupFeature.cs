// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors.PrintedElectronicsStackupFeature.
namespace Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors
{
    public static class PrintedElectronicsStackupFeature
    {
        public const string Id = "PrintedElectronics";
    }
}
