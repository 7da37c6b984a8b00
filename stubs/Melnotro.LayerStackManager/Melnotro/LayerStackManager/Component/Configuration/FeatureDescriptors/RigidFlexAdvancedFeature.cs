// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors.RigidFlexAdvancedFeature.
namespace Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors
{
    public static class RigidFlexAdvancedFeature
    {
        public const string Id = "RigidFlexAdvanced";
    }
}
