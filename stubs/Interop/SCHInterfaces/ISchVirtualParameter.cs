// Stand-in for the host's interop interface SCHInterfaces.ISchVirtualParameter.
namespace SCHInterfaces
{
    public interface ISchVirtualParameter : IGraphicalObject
    {
        bool GetState_IsHidden();
        void SetState_IsHidden(bool value);
    }
}
