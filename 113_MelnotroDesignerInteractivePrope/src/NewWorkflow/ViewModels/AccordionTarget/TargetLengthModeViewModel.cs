/*
 * Pairs a target length mode with its display name; ToString returns that name, so a control
 * showing the object directly displays it.
 */
using Melnotro.Controls.Wpf;
using TTargetLengthMode = RT_PCB.TTargetLengthMode;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class TargetLengthModeViewModel : NotifyPropertyChangedBase
{
    public TargetLengthModeViewModel(TTargetLengthMode mode, string name)
    {
        Mode = mode;
        Name = name;
    }

    public TTargetLengthMode Mode { get; }

    public string Name { get; }

    public override string ToString() => Name;
}
