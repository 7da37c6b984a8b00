// Stand-in for the host's interop interface RT_Workspace.IWorkspacePreferences.
namespace RT_Workspace
{
    public interface IWorkspacePreferences
    {
        string GetDefaultLibraryPath();
        string GetDefaultRecoveryPath();
        string GetReleasesTemporaryFolder();
        string GetTemplatePath_Sch();
        string GetDefaultDocumentPath();
        IVariantOption GetVariantOption();
        TTemplateSource GetTemplateSource();
    }
}
