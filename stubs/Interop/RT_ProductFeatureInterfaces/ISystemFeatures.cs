// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.ISystemFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface ISystemFeatures
    {
        bool IsSystemLevelDesign();
    }
}
