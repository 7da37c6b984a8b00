/*
 * Presents matched-net-length rule ranges as rows for a grouped grid. The abstract base fixes the
 * row shape: group, display name, length bounds, delay bounds and unit flags. The concrete wrapper
 * fills these once in its constructor from the range's clipped target range and its driver rule.
 * When the rule uses delay units, it converts the bounds to delays through the accordion settings.
 * Equality and hashing rest only on an ID taken from the driver rule, so rows for the same rule
 * fall into one group.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using PCBInterfaces;
using RT_PCB;
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public abstract class PcbLengthRangeInterfaceWrapper : PcbMeasurementInterfaceWrapper
{
    protected PcbLengthRangeInterfaceWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject, pcbDataObject)
    {
    }

    public abstract string GroupName { get; }
    public abstract string DisplayName { get; }
    public abstract int MinValue { get; }
    public abstract int MaxValue { get; }
    public abstract double MinDelay { get; }
    public abstract double MaxDelay { get; }
    public abstract bool UseDelayUnits { get; }
    public abstract bool UseTargetSource { get; }
}

public class PcbMatchedLengthRangeInterfaceWrapper : PcbLengthRangeInterfaceWrapper
{
    private readonly string displayName;
    private readonly int minValue;
    private readonly int maxValue;
    private readonly int uniqueId;

    private readonly IPCB_MatchedNetLengthsConstraint rule;

    private readonly double minDelay;
    private readonly double maxDelay;

    private readonly bool useTargetSource;

    public PcbMatchedLengthRangeInterfaceWrapper(IPCB_MatchedLengthRange wrappedObject, IMeasurementSystemProvider pcbDataObject,
        IPCB_AccordionMakerSettings settings)
        : base(wrappedObject, pcbDataObject)
    {
        // A null range gives no target source, a null name, zero bounds and no rule.
        useTargetSource = wrappedObject?.GetState_UseTargetSource() ?? false;

        if (useTargetSource)
        {
            // With a target source, the name is the rule name followed by the source name in
            // brackets; for example, rule "R1" with source "S1" becomes "R1 (S1)".
            displayName = wrappedObject?.DriverRule_Name() + " (" + wrappedObject?.GetState_DriverRule()?.GetState_TargetSourceName() + ")";
        }
        else
        {
            displayName = wrappedObject?.DriverRule_Name();
        }

        minValue = wrappedObject?.GetState_ClippedTargetRangeStart() ?? 0;
        maxValue = wrappedObject?.GetState_ClippedTargetRangeStop() ?? 0;
        minDelay = 0;
        maxDelay = 0;
        rule = wrappedObject?.GetState_DriverRule();

        // When the rule is not an IPCB_Primitive3, including when it is null, uniqueId stays 0, so
        // all such wrappers compare equal.
        if (rule is IPCB_Primitive3 primitive3)
        {
            // if we need to display the target source we must need two separate groups in the DataGrid even if the parameters are the same.
            // use bitwise negation for use target source the only bit value that won't be similar to any other flag.
            int primitiveId = (int)primitive3.GetLocalUniqueID();
            // For example, an ID of 5 becomes ~5 = -6, which keeps the target-source row apart
            // from the plain row for the same rule, whose ID stays 5.
            uniqueId = useTargetSource ? ~primitiveId : primitiveId;
        }

        // This check must come after rule is assigned, because UseDelayUnits reads Rule; if it ran
        // earlier, the delays would stay 0.
        if (UseDelayUnits)
        {
            minDelay = settings.ConvertLengthToDelay(minValue);
            maxDelay = settings.ConvertLengthToDelay(maxValue);
        }
    }

    /// <summary>
    /// Placeholder row with no rule, zero bounds and uniqueId 0, so UseDelayUnits is false.
    /// </summary>
    public PcbMatchedLengthRangeInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
        : base(emptyValue, pcbDataObject)
    {
    }

    public override string GroupName => "Matched Net Length rules";

    public override string DisplayName => displayName;

    public override int MinValue => minValue;

    public override int MaxValue => maxValue;

    public IPCB_MatchedNetLengthsConstraint Rule => rule;

    public override double MinDelay => minDelay;

    public override double MaxDelay => maxDelay;

    public override bool UseDelayUnits => Rule is not null && Rule.GetState_UseDelayUnits();

    public override bool UseTargetSource => useTargetSource;

    /// <summary>
    /// Shows the delay when the rule uses delay units and the length otherwise. Both use the
    /// invariant culture, so the decimal separator does not follow the user's locale.
    /// </summary>
    public string Max => UseDelayUnits ?
        MaxDelay.ToString(CultureInfo.InvariantCulture) : MaxValue.ToString(CultureInfo.InvariantCulture);

    public string Min => UseDelayUnits ? 
        MinDelay.ToString(CultureInfo.InvariantCulture) : MinValue.ToString(CultureInfo.InvariantCulture);

    public override int GetHashCode()
    {
        return uniqueId;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        // An exact type match is required, so an instance of a derived type never equals this one,
        // even when the IDs match.
        if (obj.GetType() != GetType()) return false;
        if (ReferenceEquals(this, obj)) return true;
        return Equals((PcbMatchedLengthRangeInterfaceWrapper)obj);
    }

    protected bool Equals(PcbMatchedLengthRangeInterfaceWrapper pcbMatchedLengthRangeInterfaceWrapper)
    {
        // Two wrappers are equal exactly when their IDs match, which keeps Equals consistent with
        // GetHashCode.
        return Equals(uniqueId, pcbMatchedLengthRangeInterfaceWrapper.uniqueId);
    }
}
