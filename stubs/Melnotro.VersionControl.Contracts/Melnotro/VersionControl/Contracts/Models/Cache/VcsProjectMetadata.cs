// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.Cache.VcsProjectMetadata:
// a cached status, keyed by the file's URI.
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Contracts.Models.Cache
{
    public class VcsProjectMetadata
    {
        public string Key { get; set; }
        public TVCSStatusSet StatusSet { get; set; }
    }
}
