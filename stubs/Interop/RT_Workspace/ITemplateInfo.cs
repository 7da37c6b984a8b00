// Stand-in for the host's interop interface RT_Workspace.ITemplateInfo.
namespace RT_Workspace
{
    public interface ITemplateInfo
    {
        TTemplateSource Source();
        TTemplateKind Kind();
        string SubKind();
        string DisplayName();
        string Name();
        string FullFileName();
        string VaultGUID();
        string ItemGUID();
        string ItemHRID();
        string ItemRevisionGUID();
        string ItemRevisionHRID();
        string ItemRevisionStateGUID();
        string FolderGUID();
        string Description();
        string Note();
        string Link();
        bool IsApplicable();
    }
}
