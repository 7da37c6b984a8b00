/*
 * Builds a rule target row from a matched-length range: the driver rule becomes Rule, and the
 * clipped target range start and stop are captured once at construction, converted from length to
 * delay through the accordion settings when the rule uses delay units. Further ranges are merged
 * with AddOther; if any disagrees on the bounds, the row is marked undefined and shows "*" for
 * both. The nested comparer identifies rows by driver rule and target-source flag, so rows sharing
 * both compare equal.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Controls.Wpf;
using System.Collections.Generic;
using IPCB_AccordionMakerSettings = RT_PCB.IPCB_AccordionMakerSettings;
using IPCB_MatchedLengthRange = RT_PCB.IPCB_MatchedLengthRange;
using IPCB_MatchedNetLengthsConstraint = RT_PCB.IPCB_MatchedNetLengthsConstraint;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class MatchedLengthsRuleTargetViewModel : NotifyPropertyChangedBase, IRuleTargetViewModel
{
    /// <summary>
    /// Used by AddOther to convert later ranges with the same length-to-delay conversion; cleared
    /// by ReleaseDataObjects.
    /// </summary>
    private IPCB_AccordionMakerSettings settings;

    public bool IsDefined { get; private set; } = true;

    public MatchedLengthsRuleTargetViewModel(
        IPCB_MatchedLengthRange matchedLengthRange,
        MeasurementSystem measurementSystem,
        LengthValueConverter lengthFormatter,
        PcbDelayValueConverter delayFormatter,
        IPCB_AccordionMakerSettings settings)
    {
        this.settings = settings;
        Rule = matchedLengthRange.GetState_DriverRule();
        UseTargetSource = matchedLengthRange.GetState_UseTargetSource();

        // With a target source, the source's name is appended in parentheses, e.g. a rule named
        // DDR with source CLK shows as "DDR (CLK)".
        DisplayName = UseTargetSource
            ? matchedLengthRange.DriverRule_Name() + " (" + matchedLengthRange.GetState_DriverRule()?.GetState_TargetSourceName() + ")"
            : matchedLengthRange.DriverRule_Name();

        // UseDelay reads the Rule assigned above, so Rule must be set before these lines;
        // MinString and MaxString below format the results with the formatter matching that same
        // choice.
        MinValue = UseDelay ? settings.ConvertLengthToDelay(matchedLengthRange.GetState_ClippedTargetRangeStart()) : matchedLengthRange.GetState_ClippedTargetRangeStart();
        MaxValue = UseDelay ? settings.ConvertLengthToDelay(matchedLengthRange.GetState_ClippedTargetRangeStop()) : matchedLengthRange.GetState_ClippedTargetRangeStop();

        MinString = UseDelay
            ? delayFormatter.Convert(MinValue, measurementSystem)
            : lengthFormatter.Convert(MinValue, measurementSystem);

        MaxString = UseDelay
            ? delayFormatter.Convert(MaxValue, measurementSystem)
            : lengthFormatter.Convert(MaxValue, measurementSystem);
    }

    public IPCB_MatchedNetLengthsConstraint Rule { get; private set; }

    public string GroupName => Properties.Resources.AccordionTarget_MatchedNetLengthRules;

    public string DisplayName { get; }

    public bool UseTargetSource { get; }

    public string MinString { get; private set; }
    public string MaxString { get; private set; }

    public bool UseDelay => Rule.GetState_UseDelayUnits();

    public ValueType MinValue { get; }
    public ValueType MaxValue { get; }

    public void Update() => OnPropertyChanged(string.Empty);

    public void ReleaseDataObjects()
    {
        Rule = null;
        settings = null;
    }

    public void AddOther(IPCB_MatchedLengthRange otherMatchedLengthRange)
    {
        // Once undefined, the row stays undefined and later ranges are not compared.
        if (!IsDefined)
        {
            return;
        }

        bool useDelay = otherMatchedLengthRange.GetState_DriverRule().GetState_UseDelayUnits();
        ValueType minValue = useDelay
            ? settings.ConvertLengthToDelay(otherMatchedLengthRange.GetState_ClippedTargetRangeStart())
            : otherMatchedLengthRange.GetState_ClippedTargetRangeStart();

        ValueType maxValue = useDelay
            ? settings.ConvertLengthToDelay(otherMatchedLengthRange.GetState_ClippedTargetRangeStop())
            : otherMatchedLengthRange.GetState_ClippedTargetRangeStop();

        // Boxed Equals is used, so both the runtime type and the value must match; any difference
        // makes both strings "*", while MinValue and MaxValue keep the first range's numbers.
        if (!minValue.Equals(MinValue) || !maxValue.Equals(MaxValue))
        {
            IsDefined = false;
            MinString = "*";
            MaxString = "*";
        }
    }

    public class EqualityComparer : IEqualityComparer<MatchedLengthsRuleTargetViewModel>
    {
        public bool Equals(MatchedLengthsRuleTargetViewModel x, MatchedLengthsRuleTargetViewModel y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null)
            {
                return false;
            }

            if (y == null)
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return Equals(x.Rule, y.Rule) && x.UseTargetSource == y.UseTargetSource;
        }

        public int GetHashCode(MatchedLengthsRuleTargetViewModel obj)
        {
            // Combines the rule's hash, or 0 for a released rule, with the flag's hash using the
            // 397 multiplier, matching the fields Equals compares.
            return ((obj.Rule != null ? obj.Rule.GetHashCode() : 0) * 397) ^ obj.UseTargetSource.GetHashCode();
        }
    }
}
