namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow
{
    /// <summary>
    /// Resource keys the providers name for the panel's shared templates.
    /// </summary>
    public static class Constants
    {
        /// <summary>A sub-group caption drawn below a separator line.</summary>
        public const string GroupSeparatorWithCaptionBelowDataTemplateKey = "GroupSeparatorWithCaptionBelowDataTemplate";
    }
}
