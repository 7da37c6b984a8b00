// Stand-in for the host's interop interface SCHInterfaces.ISch_SelectionFilter.
namespace SCHInterfaces
{
    public interface ISch_SelectionFilter
    {
        bool GetState_Enabled();
        void SetState_Enabled(bool value);
        bool IsSelectionAllowed(IGraphicalObject graphicalObject);
    }
}
