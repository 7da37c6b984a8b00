namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>How a group of properties is shown.</summary>
    public enum GroupKind
    {
        Expander,
        Expandable
    }
}
