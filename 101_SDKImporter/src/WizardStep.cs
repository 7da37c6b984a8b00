using System.Windows.Forms;

namespace SDKImporter
{
    /// <summary>
    /// A page of a wizard, known by its name.
    /// </summary>
    public class WizardStep
    {
        public WizardStep(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public TabPage Page { get; set; }
    }
}
