// Stand-in for the host's interop enum RT_IntegratedLibrary.TLibraryType.
namespace RT_IntegratedLibrary
{
    public enum TLibraryType
    {
        eLibraryTypeIntegrated,
        eLibraryTypeComposit,
        eLibraryTypeTransferredOutdated,
        Footprint
    }
}
