namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and a text box; ValueIsDefined is false when the selection's values differ.
    /// </summary>
    public interface ISimpleTextBoxPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        string ValueString { get; }

        bool ValueIsDefined { get; }

        bool IsMultiline { get; }
    }
}
