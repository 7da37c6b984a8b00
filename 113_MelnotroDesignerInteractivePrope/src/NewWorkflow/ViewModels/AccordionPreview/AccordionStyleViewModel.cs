/*
 * Pairs a TAccordionStyle with a display name; ToString returns the name, so controls that show an
 * item's text without a template display the name.
 */
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview
{
    internal class AccordionStyleViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
    {
        public AccordionStyleViewModel(TAccordionStyle style, string name)
        {
            Style = style;
            Name = name;
        }

        public TAccordionStyle Style { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
