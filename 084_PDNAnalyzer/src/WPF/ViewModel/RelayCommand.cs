using System;
using Melnotro.Controls.Wpf;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A command without a parameter that runs an action, while its condition (if any) holds: the host library's
    /// SimpleCommand, under the name the analyzer's view models use.
    /// </summary>
    public class RelayCommand : SimpleCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute, false)
        {
        }
    }
}
