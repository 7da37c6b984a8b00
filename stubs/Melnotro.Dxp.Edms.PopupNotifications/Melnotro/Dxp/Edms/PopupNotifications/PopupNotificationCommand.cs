// Stand-in for the host's popup library class Melnotro.Dxp.Edms.PopupNotifications.PopupNotificationCommand: a button of a popup.
using System;
using System.Windows.Input;

namespace Melnotro.Dxp.Edms.PopupNotifications
{
    public class PopupNotificationCommand : ICommand
    {
        private readonly Action execute;

        public PopupNotificationCommand(Action execute)
        {
            this.execute = execute;
        }

        public string Header { get; set; }

        public bool IsDefault { get; set; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }
}
