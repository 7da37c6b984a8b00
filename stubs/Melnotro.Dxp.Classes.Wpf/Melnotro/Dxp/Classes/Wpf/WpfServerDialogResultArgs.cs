// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.WpfServerDialogResultArgs: the result a host dialog closes with.
using System;

namespace Melnotro.Dxp.Classes.Wpf
{
    public class WpfServerDialogResultArgs : EventArgs
    {
        public WpfServerDialogResultArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; }
    }
}
