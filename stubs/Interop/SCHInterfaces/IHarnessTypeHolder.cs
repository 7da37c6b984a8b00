// Stand-in for the host's interop interface SCHInterfaces.IHarnessTypeHolder.
namespace SCHInterfaces
{
    public interface IHarnessTypeHolder
    {
        bool GetState_IsHarnessObject();
        string GetState_HarnessType();
    }
}
