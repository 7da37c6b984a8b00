// Stand-in for the host's interop interface SCHInterfaces.ISchClipboardWrapper: an entry of the host's clipboard ring.
namespace SCHInterfaces
{
    public interface ISchClipboardWrapper
    {
        void DoSelectionCopy(object document, object view, System.Text.StringBuilder parameters, bool cut, bool withReference);
        void CopyTo(ISchClipboard clipboard);
    }
}
