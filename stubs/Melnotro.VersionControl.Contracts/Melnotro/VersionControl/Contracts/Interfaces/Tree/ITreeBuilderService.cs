// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.Tree.ITreeBuilderService.
using System.Collections.Generic;

namespace Melnotro.VersionControl.Contracts.Interfaces.Tree
{
    public interface ITreeBuilderService<T>
    {
        /// <summary>The folder tree of relative file paths such as "a\b.SchDoc", under the root folder.</summary>
        List<T> BuildTree(IEnumerable<string> relativePaths, string rootFolder);
    }
}
