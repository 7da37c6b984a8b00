namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and a check box; ValueIsDefined is false when the selection's values differ.
    /// </summary>
    public interface ISimpleCheckBoxPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        bool Value { get; }

        bool ValueIsDefined { get; }
    }
}
