/*
 * Adapts a max/min length constraint into a rule target row. The rule's own delay-units flag
 * decides whether its limits are read and formatted as lengths or as delays, always against the
 * measurement system given at construction. Values are read from the rule on every get rather than
 * stored, so Update only has to raise a change notification for the view to see new rule state.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Controls.Wpf;
using IPCB_MaxMinLengthConstraint = RT_PCB.IPCB_MaxMinLengthConstraint;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class LengthRuleTargetViewModel : NotifyPropertyChangedBase, IRuleTargetViewModel
{
    private readonly MeasurementSystem measurementSystem;
    private readonly PcbDelayValueConverter delayFormatter;
    private readonly LengthValueConverter lengthFormatter;

    public LengthRuleTargetViewModel(
        IPCB_MaxMinLengthConstraint rule,
        MeasurementSystem measurementSystem,
        LengthValueConverter lengthFormatter,
        PcbDelayValueConverter delayFormatter)
    {
        this.measurementSystem = measurementSystem;
        this.lengthFormatter = lengthFormatter;
        this.delayFormatter = delayFormatter;
        Rule = rule;
    }

    public string GroupName => Properties.Resources.AccordionTarget_LengthRules;

    public IPCB_MaxMinLengthConstraint Rule { get; private set; }

    public string DisplayName => Rule?.GetState_Name();

    /// <summary>
    /// Read from the rule on each access; MinString, MaxString, MinValue and MaxValue all branch on
    /// it, so a rule that switches units changes all four together.
    /// </summary>
    public bool UseDelay => Rule.GetState_UseDelayUnits();

    public string MinString => !UseDelay
        ? lengthFormatter.Convert(Rule.GetState_MinLimit(), measurementSystem)
        : delayFormatter.Convert(Rule.GetState_MinDelay(), measurementSystem);

    public string MaxString => !UseDelay
        ? lengthFormatter.Convert(Rule.GetState_MaxLimit(), measurementSystem)
        : delayFormatter.Convert(Rule.GetState_MaxDelay(), measurementSystem);

    public ValueType MinValue => UseDelay ? Rule.GetState_MinDelay() : Rule.GetState_MinLimit();

    public ValueType MaxValue => UseDelay ? Rule.GetState_MaxDelay() : Rule.GetState_MaxLimit();

    /// <summary>
    /// An empty property name tells WPF bindings that every property changed, so all the computed
    /// getters are read again.
    /// </summary>
    public void Update() => OnPropertyChanged(string.Empty);

    public void ReleaseDataObjects() => Rule = null;
}
