// Stand-in for the host's interop interface SCHInterfaces.IHarnessBundleContent: the wire lines a bundle carries or may carry.
namespace SCHInterfaces
{
    public interface IHarnessBundleContent
    {
        int GetSubLinesContentCount();
        IHarnessBundleSubLineContent GetSubLineContent(int index);
        int GetAssignableSubLinesContentCount();
        IHarnessBundleSubLineContent GetAssignableSubLineContent(int index);
        ISchHarnessBundle GetBundle();
    }
}
