// Stand-in for the host's Melnotro.Controls.Wpf.Dialogs.DialogButtons.
using System;

namespace Melnotro.Controls.Wpf.Dialogs
{
    [Flags]
    public enum DialogButtons
    {
        OK = 1,
        Cancel = 2,
        Yes = 4
    }
}
