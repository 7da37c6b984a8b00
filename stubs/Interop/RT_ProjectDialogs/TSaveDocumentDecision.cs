// Stand-in for the host's interop enum RT_ProjectDialogs.TSaveDocumentDecision.
namespace RT_ProjectDialogs
{
    public enum TSaveDocumentDecision
    {
        sdNone,
        sdModify,
        sdCheckIn
    }
}
