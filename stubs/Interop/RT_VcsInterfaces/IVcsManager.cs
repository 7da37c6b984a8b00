// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsManager: the version control state of files.

namespace RT_VcsInterfaces
{
    public interface IVcsManager
    {
        TVCSStatusSet GetDocumentStatus(string fileName);
        RT_VCSFileNames.IVcsFileNames GetDeletedFileList(IVcsProject project);
        TVCSStatusSet BackgroundGetStatus(IVcsProject project, string fileName);
        RT_VCSFileNames.IVcsFileNamesFactory GetVcsFileNamesFactory();
        void Refresh(RT_VCSFileNames.IVcsFileNames fileNames);
        IVcsRevisions GetRevisions(IVcsProject project, string projectFolder);
        string GetVcsRevisionStringForDocument(string fileName);
        bool TryToGetVcsRevisionStringForDocument(string fileName, out string revision);
    }
}
