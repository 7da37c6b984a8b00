/*
 * Builds host file-name lists, empty or from strings, and turns such a list back into strings.
 */
using System.Collections.Generic;
using DXP;

namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    public interface IGitVcsFileNamesFactory
    {
        IVcsFileNames GetEmptyList();

        IVcsFileNames CreateFromFileNames(IEnumerable<string> fileNames);

        IList<string> ConvertToStringList(IVcsFileNames fileNames);
    }
}
