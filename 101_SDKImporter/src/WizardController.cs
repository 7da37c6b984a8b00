namespace SDKImporter
{
    /// <summary>
    /// Leads a wizard form through its steps.
    /// </summary>
    public class WizardController
    {
        public WizardSteps Steps { get; } = new WizardSteps();
    }
}
