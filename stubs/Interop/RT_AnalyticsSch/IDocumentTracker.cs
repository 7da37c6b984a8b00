// Stand-in for the host's interop interface RT_AnalyticsSch.IDocumentTracker.
namespace RT_AnalyticsSch
{
    public interface IDocumentTracker
    {
        void TrackBegin(TDocumentTrackScope argScope);
        void TrackEnd();
        void SetScope(TDocumentTrackScope argScope);
    }
}
