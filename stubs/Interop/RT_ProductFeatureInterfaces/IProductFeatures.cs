// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.IProductFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface IProductFeatures
    {
        IPCBFeatures GetPCBFeatures();
        ISystemFeatures GetSystemFeatures();
        ISchematicFeatures GetSchematicFeatures();
        ILibraryMigratorFeatures GetLibraryMigratorFeatures();
    }
}
