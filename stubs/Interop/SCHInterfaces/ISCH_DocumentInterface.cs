// Stand-in for the host's interop interface SCHInterfaces.ISCH_DocumentInterface: the server document of a schematic.
namespace SCHInterfaces
{
    public interface ISCH_DocumentInterface
    {
        ISchDocument GetIData();
        ISchDocument GetIDataWrapped();
        ISchLib GetISchLibraryWrapped();
        ISheet GetISchSheetWrapped();
        TChosenDocumentScope GetDocumentScope();
        int GetLocalWindowKind();
        bool LinkDocumentToReleaseVault(string parameters, ref string errorMsg);
        bool ReleaseDocument(string parameters, ref string errorMsg);
        string GetDocumentName();
        ISCH_GraphicalViewInterface GetFirstGraphicalView();
        void RefreshTemplatesList(bool argForceRefresh);
        rt_basic.IInterfaceList GetLocalTemplates();
        rt_basic.IInterfaceList GetServerTemplates();
        void ClearTemplate(bool argSilent);
        void SetTemplateFromFile(string argFileName, bool argRunSilent);
        void SetTemplateFromVault(string argHRID);
    }
}
