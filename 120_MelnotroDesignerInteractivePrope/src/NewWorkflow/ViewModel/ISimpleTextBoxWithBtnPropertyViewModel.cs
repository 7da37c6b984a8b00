using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A text box row with a button beside it that runs ActionCommand.
    /// </summary>
    public interface ISimpleTextBoxWithBtnPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        string ValueString { get; }

        bool ValueIsDefined { get; }

        bool IsBtnVisible { get; }

        ICommand ActionCommand { get; }
    }
}
