namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A read-only row: a caption and the value as text.
    /// </summary>
    public interface ISimpleTextBlockPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        string ValueString { get; }
    }
}
