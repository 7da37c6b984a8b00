// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogButtons (Ok is the other spelling of OK).
using System;

namespace Melnotro.Controls.Wpf.Dialogs
{
    [Flags]
    public enum DialogButtons
    {
        OK = 1,
        Ok = OK,
        Cancel = 2,
        Yes = 4,
        No = 8
    }
}
