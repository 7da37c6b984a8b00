using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;

/// <summary>
/// A named extra command that a view model offers beside its properties.
/// </summary>
public class AdditionalCommandModel
{
    public string Name { get; set; }

    public ICommand Command { get; set; }
}
