// Stand-in for the host's interop interface RT_AnalyticsSch.IBulkOperationTracker.
namespace RT_AnalyticsSch
{
    public interface IBulkOperationTracker
    {
        void BulkBegin();
        void SingleBegin(bool argIgnore);
        void SingleEnd(bool argIgnore);
        void BulkEnd();
    }
}
