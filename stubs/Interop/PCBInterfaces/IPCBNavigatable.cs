// Stand-in for the host's interop interface PCBInterfaces.IPCBNavigatable.
namespace PCBInterfaces
{
    /// <summary>
    /// Seven navigation calls by name; five take a highlight flag.
    /// </summary>
    public interface IPCBNavigatable
    {
        void NavigateToxSignal(string xsignalClassName, string xsignalName, bool highlight);
        void NavigateToNet(string netClassName, string netName, bool highlight);
        void NavigateToFromTo(string net, string from, string to, bool highlight);
        void NavigateToDiffPair(string diffPairClassName, string diffPairName, bool highlight);
        void NavigateToDiffPairClass(string diffPairClassName);
        void NavigateToNetClass(string netClassName);
        void NavigateToNetDetails(string netClassName, string netName, bool highlight);
    }
}
