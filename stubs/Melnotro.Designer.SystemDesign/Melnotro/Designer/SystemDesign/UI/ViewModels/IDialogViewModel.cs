// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IDialogViewModel: a view model with accept and cancel.
using System.Windows.Input;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IDialogViewModel : IViewModel
    {
        ICommand AcceptCommand { get; }

        ICommand CancelCommand { get; }
    }
}
