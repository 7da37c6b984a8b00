// Stand-in for the host's interop enum RT_Library.TLibrarySource.
namespace RT_Library
{
    public enum TLibrarySource
    {
        LBRS_FILE,
        LBRS_UNDEFINED,
        LBRS_VAULT,
        eVLTLibPackage
    }
}
