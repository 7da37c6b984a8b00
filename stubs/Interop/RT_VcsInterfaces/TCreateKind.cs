// Stand-in for the host's interop enum RT_VcsInterfaces.TCreateKind.
namespace RT_VcsInterfaces
{
    public enum TCreateKind
    {
        TCreateKind_OpenProject
    }
}
