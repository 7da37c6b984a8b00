// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.IDialogViewModel: the view model of a host dialog, which closes when its result is set.
using System;

namespace Melnotro.Dxp.Classes.Wpf
{
    public interface IDialogViewModel
    {
        bool? DialogResult { get; set; }

        event EventHandler<WpfServerDialogResultArgs> OnDialogResultSet;
    }
}
