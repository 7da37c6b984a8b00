// Stand-in for the host's interop interface RT_Workspace.IDocument.
using RT_ClientServerInterface;

namespace RT_Workspace
{
    public interface IDocument : IDMObject, DXP.IDXPDocument
    {
        bool DM_DocumentIsLoaded();
        bool DM_NeedsScrapCompile();
        void DM_UpdateDateModified();
        bool DM_OpenAndFocusDocument();
        bool DM_LoadDocument();
        IServerDocument DM_ServerDocument();
        string DM_FullPath();
        string DM_FileName();
        string DM_DocumentKind();
        bool DM_IsDocumentFileLessEditing();
        IProject DM_Project();
        int DM_ComponentCount();
        IComponent DM_Components(int index);
        string DM_DocumentID();
        int DM_ComponentClassCount();
        IComponentClass DM_ComponentClasses(int index);
        int DM_SheetSymbolCount();
        ISheetSymbol DM_SheetSymbols(int index);
        int DM_TextFrameCount();
        ITextFrame DM_TextFrames(int index);
        int DM_NetCount();
        INet DM_Nets(int index);
        bool DM_ScrapCompile(bool force);
        bool DM_Compile();
        int DM_IndentLevel();
        int DM_ChildDocumentCount();
        IDocument DM_ChildDocuments(int index);
        string DM_UniqueId();
        int DM_PhysicalDocumentCount();
        IDocument DM_PhysicalDocument(int index);
        string DM_PhysicalInstancePath();
        string DM_PhysicalInstanceName();
        string DM_PhysicalRoomName();
        int DM_PartCount();
        IPart DM_Parts(int index);
        int DM_HarnessNetCount();
        INet DM_HarnessNets(int index);
        INet DM_GetNet(string schHandle);
        RT_PropertiesDataModel.INetProperties DM_GetNetProperties(string objectHandle);
        RT_PropertiesDataModel.IDirectiveProperties DM_GetDirectiveProperties(string objectHandle);
        IReuseBlocks DM_ReuseBlocks();
        bool DM_IsDDMObject();
        int DM_CurrentInstanceNumber();
        IDocumentAnnotationOptions DM_AnnotationOptions();
        bool DM_SmartLoad();
        IReferenceObjectManager DM_GetReferenceObjectManager();
    }
}
