// Stand-in for the host's interop interface SCHInterfaces.IComplexText.
namespace SCHInterfaces
{
    public interface IComplexText : IGraphicalObject
    {
        bool GetState_IsHidden();
    }
}
