/*
 * Property view model contract that exposes read-only name and value text, a flag telling whether
 * the value is defined, and a dissolve command with its tooltip text.
 */
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

public interface IReuseBlockNameViewModel : IPropertyViewModelBase
{
    string Name { get; }
    
    string ValueString { get; }
    
    bool ValueIsDefined  { get; }

    ICommand DissolveCommand { get; }
    
    string DissolveTooltipText { get; }
}
