// Stand-in for the host's interop interface RT_Workspace.IProject.
namespace RT_Workspace
{
    public interface IProject : RT_ClientServerInterface.IDXPProject, IDMObject
    {
        string DM_ProjectFileName();
        void DM_DeviceSheetRemoved(string deviceSheetFilePath);
        IDocument DM_GetScrapDocument(string documentPath);
        string DM_ProjectFullPath();
        bool DM_IsReuseBlock();
        void DM_AddSourceDocument(string documentPath);
        int DM_LogicalDocumentCount();
        IDocument DM_LogicalDocuments(int index);
        void DM_BeginUpdate();
        void DM_EndUpdate();
        IProjectVariant DM_CurrentProjectVariant();
        IDocument DM_DocumentFlattened();
        IReportFactory DM_GetReportFactory();
        string DM_InitializeOutputPath(string outputType);
        int DM_ParameterCount();
        IParameter DM_Parameters(int index);
        void DM_RemoveSourceDocument(string documentPath);
        void DM_ResetLastCompileTimeForAllDocuments();
        void DM_SetCurrentProjectVariant(IProjectVariant variant);
        void DM_SetCurrentProjectVariantSilent(IProjectVariant variant);
        void DM_SetModified();
        IVariantOption DM_ShowVariantsDrawingStylesDialog(IVariantOption options);
        IVariantManager DM_VariantManager();
            IDocument DM_GetDocumentByDocumentId(string documentId);
        string DM_OfflineProjectGUID();
        void DM_SetOfflineProjectGUID(string guid);
        bool DM_IsSharedWithMe();
        bool DM_IsVaultFileLessEditing();
        int DM_OwnedProjectCount();
            string DM_GetWebURL(string path, string openedFrom);
        string DM_VaultGUID();
        string DM_GetDefaultPcbType();
        void DM_SetAsCurrentProject();
        IDocument DM_GetDocumentFromPath(string documentPath);
        IDataModel DM_DataModel();
        bool DM_NeedsCompile();
        void DM_Compile();
        int DM_ViolationCount();
        IViolation DM_Violations(int index);
        int DM_ProjectVariantCount();
        IProjectVariant DM_ProjectVariants(int index);
        string DM_ManagedProjectGUID();
        int DM_IndexOfSourceDocument(string documentPath);
        int DM_PhysicalDocumentCount();
        IDocument DM_PhysicalDocuments(int index);
        IOutputer DM_Outputers(string outputerName);
        int DM_ManagedParameterCount();
        IParameter DM_ManagedParameters(int index);
        IDocument DM_GetDocumentFromName(string documentName);
        void DM_RefreshHarnessDefinitions();
        void DM_RemoveHarnessFile(string harnessFilePath);
        void DM_AddOrSetUniqueIdMapping(string schHandle, string uniqueIdMapping);
        bool DM_GetIsActiveOnlineSynchronization();
    }
}
