/*
 * Adapts a baseline PCB dimension to the shared dimension data object. It offers linear units,
 * complex text positions and all arrow positions. Text formats and the sample string come from the
 * linear format helpers and are built from the live PCB object, while the default format is the
 * fixed "10 (mil)". The class also exposes Rotation for the rotation interface: reads go straight
 * to the object's angle, and writes pass through CallDomainSetter before raising a change
 * notification.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbBaselineDimensionDataObject : PcbDimensionDataObject, IPcbPrimitiveWithRotation
{
    protected override IEnumerable<BaseWrapper<TDimensionUnit>> GetDimensionUnits()
    {
        return DimensionUnit.CreateWrappers(DimensionUnit.LinearDimensionUnitsSet);
    }

    protected override IEnumerable<BaseWrapper<TDimensionTextPosition>> GetTextPositions()
    {
        return DimensionTextPosition.CreateWrappers(DimensionTextPosition.ComplexTextPositionsSet);
    }

    protected override IEnumerable<BaseWrapper<TDimensionArrowPosition>> GetArrowPositions()
    {
        return DimensionArrowPosition.CreateWrappers(DimensionArrowPosition.AllArrowPositionsSet);
    }

    protected override IEnumerable<BaseWrapper<string>> GetTextFormats()
    {
        return DimensionTextFormat.Linear.CreateTextFormatWrappers(ParentObject);
    }

    protected override string GetDefaultTextFormat()
    {
        // Unlike the angular variant, this default does not depend on the current unit.
        return "10 (mil)";
    }

    protected override string GetFormattedTextSample()
    {
        return DimensionTextFormat.Linear.GetDimensionFormattedString(ParentObject);
    }

    public PcbBaselineDimensionDataObject() { }
    public PcbBaselineDimensionDataObject(IPCB_BaselineDimension parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    { }

    /// <summary>
    /// The typed cast returns null for a non-baseline object, and any member that uses it then
    /// fails.
    /// </summary>
    protected new IPCB_BaselineDimension ParentObject => base.ParentObject as IPCB_BaselineDimension;

    public override int ObjectId
    {
        get { return 3016; }
    }

    /// <summary>
    /// Rotation maps directly to the dimension's angle state; no conversion is applied in either
    /// direction.
    /// </summary>
    public double Rotation { get => GetRotation(); set => SetRotation(value); }

    private double GetRotation()
    {
        return ParentObject.GetState_Angle();
    }

    private void SetRotation(double newValue)
    {
        // The setter runs first and the notification follows, so listeners that re-read Rotation
        // see the updated angle.
        CallDomainSetter(val => { ParentObject.SetState_Angle(val); }, newValue);

        OnPropertyChanged(nameof(Rotation));
    }
}
