/*
 * Import wizard form that accepts only the KiCad importer controller.
 */
namespace SDKImporter.KiCad
{
    public class ImporterWizardForm_KiCad : ImporterWizardForm
    {
        public ImporterWizardForm_KiCad(ImporterController_KiCad importerController) : base(importerController)
        {
        }
    }
}
