// Stand-in for the host's interop interface RT_AnalyticsSch.ISelectionTracker.
namespace RT_AnalyticsSch
{
    public interface ISelectionTracker
    {
        void SetSelectionScope(TSelectionScope argScope);
        void DeselectBegin();
        void DeselectEnd();
    }
}
