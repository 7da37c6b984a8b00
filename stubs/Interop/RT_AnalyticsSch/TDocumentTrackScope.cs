// Stand-in for the host's interop enum RT_AnalyticsSch.TDocumentTrackScope.
namespace RT_AnalyticsSch
{
    public enum TDocumentTrackScope
    {
        eNone,
        eDocument
    }
}
