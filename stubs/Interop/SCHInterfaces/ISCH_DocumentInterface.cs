// Stand-in for the host's interop interface SCHInterfaces.ISCH_DocumentInterface: the server document of a schematic.
namespace SCHInterfaces
{
    public interface ISCH_DocumentInterface
    {
        ISchDocument GetIData();
        ISchDocument GetIDataWrapped();
        Rt_Schematic.ISch_Lib GetISchLibraryWrapped();
        object GetISchSheetWrapped();
        TChosenDocumentScope GetDocumentScope();
    }
}
