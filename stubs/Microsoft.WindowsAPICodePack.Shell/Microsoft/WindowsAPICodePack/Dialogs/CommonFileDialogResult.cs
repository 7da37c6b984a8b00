// Stand-in for WindowsAPICodePack's Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }
}
