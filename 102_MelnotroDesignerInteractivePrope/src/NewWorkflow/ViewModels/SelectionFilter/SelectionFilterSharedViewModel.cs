namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels.SelectionFilter;

/// <summary>
/// The selection filter state that the property rows of one document kind share
/// (IPropertiesSharedDataEx hands it on); nothing in the tree reads a member of it yet.
/// </summary>
public class SelectionFilterSharedViewModel
{
}
