// Stand-in for the host's interop enum RT_VcsInterfaces.TAddedFileReturn.
namespace RT_VcsInterfaces
{
    public enum TAddedFileReturn
    {
    }
}
