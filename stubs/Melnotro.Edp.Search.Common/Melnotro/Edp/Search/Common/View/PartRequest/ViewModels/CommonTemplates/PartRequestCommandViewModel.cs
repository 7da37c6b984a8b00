// Stand-in for the program's part request command view model: one host action as a button.
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Search.Common.Interfaces;

namespace Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.CommonTemplates
{
    public class PartRequestCommandViewModel
    {
        public PartRequestCommandViewModel(IDxpCommand command)
        {
            Caption = command.Caption;
            Command = new SimpleCommand(command.Execute);
        }

        public string Caption { get; }

        public ICommand Command { get; }
    }
}
