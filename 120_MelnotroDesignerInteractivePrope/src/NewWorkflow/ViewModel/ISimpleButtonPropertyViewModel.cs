using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and a button that runs ActionCommand.
    /// </summary>
    public interface ISimpleButtonPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        string ButtonTextLabel { get; }

        ICommand ActionCommand { get; }
    }
}
