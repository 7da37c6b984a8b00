using SchLibGenerationTool.Import.ViewModel;

namespace SchLibGenerationTool.ViewModel
{
    /// <summary>
    /// The import wizard for the symbol's pins: the columns give each pin's designator, name and
    /// electrical type.
    /// </summary>
    public class PinImportWizardViewModel : ImportWizardViewModel
    {
        public const string DesignatorProperty = "Designator";
        public const string NameProperty = "Name";
        public const string ElectricalTypeProperty = "Electrical Type";

        public PinImportWizardViewModel(string text) : base(text, new[] { DesignatorProperty, NameProperty, ElectricalTypeProperty })
        {
        }
    }
}
