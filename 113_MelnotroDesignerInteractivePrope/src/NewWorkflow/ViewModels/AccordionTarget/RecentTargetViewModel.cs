/*
 * Holds one recently used target value with its preformatted text; the constructor overload called
 * fixes IsDelay, and ManualViewModel unboxes Target as double or int accordingly.
 */
using System;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class RecentTargetViewModel : NotifyPropertyChangedBase
{
    public RecentTargetViewModel(int length, string lengthString)
    {
        Target = length;
        TargetString = lengthString;
        IsDelay = false;
    }

    public RecentTargetViewModel(double delay, string delayString)
    {
        Target = delay;
        TargetString = delayString;
        IsDelay = true;
    }

    public ValueType Target { get; }

    public string TargetString { get; }

    public bool IsDelay { get; }
}
