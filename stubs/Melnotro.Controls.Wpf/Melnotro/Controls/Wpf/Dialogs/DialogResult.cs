// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogResult.
namespace Melnotro.Controls.Wpf.Dialogs
{
    public enum DialogResult
    {
        None,
        OK,
        Cancel
    }
}
