namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow
{
    /// <summary>
    /// Document kind lists that limit a property to some documents.
    /// </summary>
    internal static class Constants
    {
        public static readonly string[] OnlySchDocKindList = { "SCH" };
    }
}
