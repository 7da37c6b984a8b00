// Stand-in for the host's interop enum DXP.TRepositoryType.
namespace DXP
{
    public enum TRepositoryType
    {
        Repository_File,
        btRepository_HostedEgis,
        btRepository_HostedBitbucket,
        GITEA
    }
}
