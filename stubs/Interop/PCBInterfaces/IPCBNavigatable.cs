// Stand-in for the host's interop interface PCBInterfaces.IPCBNavigatable.
namespace PCBInterfaces
{
    public interface IPCBNavigatable
    {
        void NavigateToxSignal(string xsignalClassName, string xsignalName, bool highlight);
    }
}
