// Stand-in for the host's interop enum DXP.TProviderType.
namespace DXP
{
    public enum TProviderType
    {
        pvdr_GenericGit
    }
}
