// Stand-in for the host's interop interface RT_VCSFileNames.IVcsFileNamesFactory.
using System.Collections.Generic;

namespace RT_VCSFileNames
{
    public interface IVcsFileNamesFactory
    {
        IVcsFileNames GetEmptyList();
        IVcsFileNames CreateFromSingleFileName(string fileName);
        IVcsFileNames CreateFromFileNames(List<string> fileNames);
        List<string> ConvertToStringList(IVcsFileNames fileNames);
    }
}
