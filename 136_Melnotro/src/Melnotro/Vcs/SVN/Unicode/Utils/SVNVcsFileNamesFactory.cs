/*
 * Hands out a new, empty VcsFileNames each time a file name list is needed.
 */
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.SVN.Unicode.Common;

namespace Melnotro.Vcs.SVN.Unicode.Utils
{
    public class SVNVcsFileNamesFactory : ISVNVcsFileNamesFactory
    {
        public DXP.IVcsFileNames GetEmptyList() => new VcsFileNames();
    }
}
