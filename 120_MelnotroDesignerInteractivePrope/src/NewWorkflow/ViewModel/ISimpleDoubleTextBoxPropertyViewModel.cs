namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and two text boxes (such as X and Y); the second may be disabled.
    /// </summary>
    public interface ISimpleDoubleTextBoxPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        string Value0 { get; }

        bool Value0IsDefined { get; }

        string Value1 { get; }

        bool Value1IsDefined { get; }

        string PropAutomationId0 { get; }

        string PropAutomationId1 { get; }

        bool IsValue1Enabled { get; }
    }
}
