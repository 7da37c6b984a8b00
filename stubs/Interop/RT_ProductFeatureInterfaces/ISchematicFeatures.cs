// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.ISchematicFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface ISchematicFeatures
    {
        bool NewIndexingOfSheetSymbols();
        bool SupportForAlternatePartsInMultichannels();
    }
}
