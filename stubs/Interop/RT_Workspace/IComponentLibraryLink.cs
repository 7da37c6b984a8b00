// Stand-in for the host's interop interface RT_Workspace.IComponentLibraryLink.
namespace RT_Workspace
{
    public interface IComponentLibraryLink
    {
        string DM_DesignItemID();
        void DM_SetDesignItemID(string value);
        string DM_VaultGUID();
        void DM_SetVaultGUID(string value);
        string DM_ItemGUID();
        void DM_SetItemGUID(string value);
        string DM_RevisionGUID();
        void DM_SetRevisionGUID(string value);
        string DM_SymbolReference();
        void DM_SetSymbolReference(string value);
        string DM_LibraryIdentifier();
        void DM_SetLibraryIdentifier(string value);
        string DM_SourceLibraryName();
        void DM_SetSourceLibraryName(string value);
        bool DM_UseLibraryName();
        void DM_SetUseLibraryName(bool value);
        string DM_DatabaseTableName();
        void DM_SetDatabaseTableName(string value);
        bool DM_UseDBTableName();
        void DM_SetUseDBTableName(bool value);
        string DM_Footprint();
        bool DM_IsSameFootprint();
        void DM_SetFootprint(string value);
        bool DM_IsLinkedToVault();
        RT_Library.TLibIdentifierKind DM_LibIdentifierKind();
        void DM_SetLibIdentifierKind(RT_Library.TLibIdentifierKind value);
        bool DM_IsValid();
    }
}
