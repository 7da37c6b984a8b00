// Stand-in for the host's interop interface RT_VcsInterfaces.IDXPWorkspaceHelper, which the workspace manager module serves.
namespace RT_VcsInterfaces
{
    public interface IDXPWorkspaceHelper
    {
        IDXPLocalComparisonResult CompareLocalProjectWithLastRevision(string projectFullPath, TLocalComparisonRevisionType revisionType,
            TLocalComparisonDocumentType documentType, bool silent, IDXPLocalComparisonCallback callback);
        IDXPLocalComparisonResult CompareLocalProjectWithSpecificRevision(string projectFullPath, TLocalComparisonRevisionType revisionType, string revisionId,
            TLocalComparisonDocumentType documentType, bool silent, IDXPLocalComparisonCallback callback);
    }
}
