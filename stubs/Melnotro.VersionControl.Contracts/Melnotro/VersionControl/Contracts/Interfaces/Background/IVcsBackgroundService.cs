// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.Background.IVcsBackgroundService.
using System.Collections.Generic;
using Melnotro.VersionControl.Contracts.Models.Cache;
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Interfaces.Background
{
    public interface IVcsBackgroundService
    {
        TVCSStatusSet BackgroundGetStatus(IVcsProject vcsProject, string fileName);
        IEnumerable<VcsProjectMetadata> GetCachedFilesInFolder(string folderPath, bool recursive);
        void InvalidateItem(string fileName);
        void InvalidateSilently(IVcsFileNames fileNames);
    }
}
