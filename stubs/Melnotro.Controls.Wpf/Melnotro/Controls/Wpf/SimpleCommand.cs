// Stand-in for the host's Melnotro.Controls.Wpf.SimpleCommand: a command from an action and an optional condition.
using System;

namespace Melnotro.Controls.Wpf
{
    public class SimpleCommand : RelayCommand<object>
    {
        public SimpleCommand(Action action, Func<bool> canExecute = null, bool requeryOnCommandManager = true)
            : base(_ => action(), canExecute == null ? (Func<object, bool>)null : _ => canExecute(), requeryOnCommandManager)
        {
        }
    }
}
