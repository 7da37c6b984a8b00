// Stand-in for the host's interop enum RT_Importer_PCAD.TPCADLayerType.
namespace RT_Importer_PCAD
{
    public enum TPCADLayerType
    {
        eSignalLayer,
        ePlaneLayer,
        eNonSignalLayer,
        eUnknownLayer
    }
}
