// Stand-in for the host's interop interface RT_AnalyticsSch.IFeatureTracker.
namespace RT_AnalyticsSch
{
    public interface IFeatureTracker
    {
        void DragBegin();
        void DragComponent();
        void DragHarness();
        void DragProgressBegin();
        void DragProgressEnd(bool argMsgProcessed);
        void DragFinishing();
        void DragEnd();
        bool InDrag();
    }
}
