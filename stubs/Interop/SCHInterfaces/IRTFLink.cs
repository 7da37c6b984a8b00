// Stand-in for the host's interop interface SCHInterfaces.IRTFLink: a rich-text link object that can be collapsed.
namespace SCHInterfaces
{
    public interface IRTFLink : IGraphicalObject
    {
        bool GetState_Collapsed();
        void SetState_Collapsed(bool collapsed);
    }
}
