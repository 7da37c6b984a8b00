// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogResult (Ok is the other spelling of OK).
namespace Melnotro.Controls.Wpf.Dialogs
{
    public enum DialogResult
    {
        None,
        OK,
        Ok = OK,
        Cancel,
        Yes,
        No
    }
}
