// Stand-in for the host's interop interface RT_ClientServerInterface.IExternalForm.
namespace RT_ClientServerInterface
{
    public interface IExternalForm
    {
        System.IntPtr GetHandle();

        void SetFocus();
    }
}
