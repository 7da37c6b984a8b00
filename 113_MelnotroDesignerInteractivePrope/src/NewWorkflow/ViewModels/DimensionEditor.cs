namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

/// <summary>
/// Marks the property view models of the dimension editor (<see cref="Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.PropertiesViewModelAttribute"/>).
/// </summary>
internal sealed class DimensionEditor
{
}
