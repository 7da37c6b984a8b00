// Stand-in for the host's interop enum SCHInterfaces.TChosenDocumentScope.
namespace SCHInterfaces
{
    public enum TChosenDocumentScope
    {
        cDocumentScope_CurrentDocumentOnly,
        cDocumentScope_AllOpenDocuments,
        cDocumentScope_AllOpenDocumentsOfTheSameType,
        cFocusedDocument
    }
}
