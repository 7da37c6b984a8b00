/*
 * Pairs one accordion mode value with the display name shown for it, and returns that name from
 * ToString so lists show it directly.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class AccordionModeViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
{
    public AccordionModeViewModel(RT_PCB.TAccordionMode mode, string name)
    {
        Mode = mode;
        Name = name;
    }

    public RT_PCB.TAccordionMode Mode { get; }

    public string Name { get; }

    public override string ToString() => Name;
}
