// Stand-in for the host's interop enum RT_VcsInterfaces.TRepositoryType.
namespace RT_VcsInterfaces
{
    public enum TRepositoryType
    {
        trtInternal,
        eDesignRepo_InternalGit,
        trtMelnotro,
        TRepositoryType_Internal,
        TRepositoryType_External
    }
}
