// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors.RigidFlexFeature.
namespace Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors
{
    public static class RigidFlexFeature
    {
        public const string Id = "RigidFlex";
    }
}
