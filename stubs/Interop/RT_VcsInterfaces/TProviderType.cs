// Stand-in for the host's interop enum RT_VcsInterfaces.TProviderType.
namespace RT_VcsInterfaces
{
    public enum TProviderType
    {
        ePT_None,
        ePT_SVN,
        ePT_CVS,
        ePT_ISR,
        ePT_SVNU,
        ePT_GIT,
        ePT_CloudVCS,
        TProviderType_Git,
        TProviderType_EDS,
        TProviderType_Server
    }
}
