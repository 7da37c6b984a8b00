// Stand-in for the host's interop interface RT_VCSFileNames.IVcsFileNamesFactory.
namespace RT_VCSFileNames
{
    public interface IVcsFileNamesFactory
    {
        IVcsFileNames GetEmptyList();
    }
}
