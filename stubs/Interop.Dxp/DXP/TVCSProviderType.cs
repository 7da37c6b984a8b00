// Stand-in for the host's interop enum DXP.TVCSProviderType.
namespace DXP
{
    public enum TVCSProviderType
    {
        VCSProviderType_Git
    }
}
