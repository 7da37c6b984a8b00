// Stand-in for the host's interop interface RT_Workspace.IPartProperties.
namespace RT_Workspace
{
    public interface IPartProperties : IDMObject
    {
        string DM_DesignItemID();
        string DM_VaultGUID();
        string DM_ItemGUID();
        string DM_RevisionGUID();
        string DM_LibraryIdentifier();
        string DM_SymbolReference();
        RT_Library.TLibIdentifierKind DM_LibIdentifierKind();
    }
}
