// Stand-in for VaultExplorer.Common.Wpf.EventArguments.KeyDownEventArgs: a WPF key press handed on to the host.
using System;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.EventArguments
{
    public class KeyDownEventArgs : EventArgs
    {
        public KeyDownEventArgs(KeyEventArgs args)
        {
            Args = args;
        }

        public KeyEventArgs Args { get; }
    }
}
