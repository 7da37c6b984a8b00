using DevExpress.XtraEditors;

namespace SDKImporter
{
    /// <summary>
    /// An importer's wizard form: its controller and the steps it leads through. Moving on from a
    /// step completes it first; a step that fails to complete keeps the wizard where it is.
    /// </summary>
    public class ImporterWizardForm : XtraForm
    {
        public ImporterWizardForm()
        {
        }

        public ImporterWizardForm(ImporterController importerController)
        {
            ImporterController = importerController;
        }

        public ImporterController ImporterController { get; }

        public WizardController WizardController { get; private set; }

        public virtual void InitWizardController(bool showIntro)
        {
            WizardController = new WizardController();
            WizardController.Steps.StepChanging += (sender, e) => OnStepChanging(e);
        }

        protected virtual void OnStepChanging(StepChangingEventArgs e)
        {
            if (e.Forward && e.OldStep != null)
            {
                CompleteCurrentStep(e.OldStep);
            }
        }

        protected virtual void CompleteCurrentStep(WizardStep step)
        {
        }
    }
}
