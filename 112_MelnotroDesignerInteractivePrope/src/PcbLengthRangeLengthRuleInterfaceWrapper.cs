/*
 * Presents a max/min length constraint in the shared length-range wrapper shape, reading each
 * limit from the wrapped rule on every access.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
public class PcbLengthRangeLengthRuleInterfaceWrapper : PcbLengthRangeInterfaceWrapper
{ 
    public PcbLengthRangeLengthRuleInterfaceWrapper(IPCB_MaxMinLengthConstraint wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject, pcbDataObject)
    {
    }

    public PcbLengthRangeLengthRuleInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) : base(emptyValue, pcbDataObject)
    {
    }

    /// <summary>
    /// Null for empty-value wrappers and for wrapped objects that are not length constraints.
    /// </summary>
    public IPCB_MaxMinLengthConstraint Rule => WrappedObject == null ? null : WrappedObject as IPCB_MaxMinLengthConstraint;


    public override string GroupName => "Length rules";

    public override string DisplayName => Rule?.GetState_Name();
    /// <summary>
    /// Without a rule, limits read as 0 and delay units as false instead of throwing.
    /// </summary>
    public override int MinValue => Rule?.GetState_MinLimit() ?? 0;
    public override int MaxValue => Rule?.GetState_MaxLimit() ?? 0;
    public override double MinDelay => Rule?.GetState_MinDelay() ?? 0;
    public override double MaxDelay => Rule?.GetState_MaxDelay() ?? 0;
    public override bool UseDelayUnits => Rule?.GetState_UseDelayUnits() ?? false;
    /// <summary>
    /// Length rules never report a target source.
    /// </summary>
    public override bool UseTargetSource => false;

    /// <summary>
    /// Max and Min show the delay limits or the length limits, chosen by UseDelayUnits. They use
    /// invariant culture, so a delay of 1.5 prints as "1.5" in any locale.
    /// </summary>
    public string Max => UseDelayUnits ? MaxDelay.ToString(System.Globalization.CultureInfo.InvariantCulture) : MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
    public string Min => UseDelayUnits ? MinDelay.ToString(System.Globalization.CultureInfo.InvariantCulture) : MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
}
