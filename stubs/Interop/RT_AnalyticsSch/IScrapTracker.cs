// Stand-in for the host's interop interface RT_AnalyticsSch.IScrapTracker.
namespace RT_AnalyticsSch
{
    public interface IScrapTracker
    {
        void ScrapBegin(string path, bool forceCompile, bool allowAbort, bool spatialAnalysis);
        void ScrapEnd(string path, bool scrapAborted);
    }
}
