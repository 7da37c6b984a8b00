// Stand-in for the host's interop enum RT_SchDataModel.TChooseDocumentMode.
namespace RT_SchDataModel
{
    public enum TChooseDocumentMode
    {
        eChooseDocument,
        eChooseDocumentOrFreeDocuments
    }
}
