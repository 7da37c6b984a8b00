using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// Text link field view model. ValueString and IsShowText each have a read-only defined flag
    /// that should be checked before the value is shown as a single value.
    /// </summary>
    internal interface IComponentTextLinkViewModel : IPropertyViewModelBase
    {
        /// <summary>
        /// Gets the text link value.
        /// </summary>
        string TextLink { get; }

        /// <summary>
        /// Gets the navigate to object command.
        /// </summary>
        ICommand NavigateToObjectCommand { get; }

        /// <summary>
        /// Gets the smart edit command.
        /// </summary>
        ICommand SmartEditCommand { get; }

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        string ValueString { get; set; }

        /// <summary>
        /// Gets a value indicating whether the value is defined.
        /// </summary>
        bool ValueIsDefined { get; }

        /// <summary>
        /// Gets a value indicating whether is multiselect.
        /// </summary>
        bool IsMultiselect { get; }

        /// <summary>
        /// Gets a value indicating whether the text is shown.
        /// </summary>
        bool IsShowText { get; set; }

        /// <summary>
        /// Gets a value indicating whether the show text value is defined.
        /// </summary>
        bool ShowTextIsDefined { get; }
    }
}
