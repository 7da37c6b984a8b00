// Stand-in for the host's interop interface RT_VcsInterfaces.IGitVcsProject.
using RT_VCSFileNames;

namespace RT_VcsInterfaces
{
    public interface IGitVcsProject : IVcsProject
    {
        IVcsFileNames GetIgnoredFiles();
    }
}
