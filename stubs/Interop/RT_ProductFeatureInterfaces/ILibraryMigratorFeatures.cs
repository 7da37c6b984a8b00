// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.ILibraryMigratorFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface ILibraryMigratorFeatures
    {
        bool ModelsOnlyMode();
    }
}
