/*
 * Adapts an angular PCB dimension to the shared dimension data object. It supplies angular unit
 * choices, complex text positions and all arrow positions. Its text format list, default format
 * and formatted sample all depend on the dimension's current text unit, which is read live from
 * the PCB object. Radians selects the radian formats and the default "10"; any other unit selects
 * degree formats and the default "10*".
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbAngularDimensionDataObject : PcbDimensionDataObject
{
    protected override IEnumerable<BaseWrapper<TDimensionUnit>> GetDimensionUnits()
    {
        return DimensionUnit.CreateWrappers(DimensionUnit.AngularDimensionUnitsSet);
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
        // The unit is read at call time, so the format list changes as soon as the unit switches
        // to or from radians.
        return (ParentObject.GetState_TextDimensionUnit() != TDimensionUnit.eDimRadians)
            ? DimensionTextFormat.Angular.Degrees.CreateTextFormatWrappers(ParentObject)
            : DimensionTextFormat.Angular.Radians.CreateTextFormatWrappers(ParentObject);
    }

    protected override string GetDefaultTextFormat()
    {
        // This must stay consistent with the branch in GetTextFormats, so that the default matches
        // the list offered for the current unit.
        return (ParentObject.GetState_TextDimensionUnit() != TDimensionUnit.eDimRadians) ? "10*" : "10";
    }

    protected override string GetFormattedTextSample()
    {
        return DimensionTextFormat.Angular.GetDimensionFormattedString(ParentObject);
    }

    public PcbAngularDimensionDataObject() { }
    public PcbAngularDimensionDataObject(IPCB_AngularDimension parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    { }

    /// <summary>
    /// Hides the base property with a typed view. The `as` cast yields null when the stored object
    /// is not an angular dimension, so the calls above would then throw.
    /// </summary>
    protected new IPCB_AngularDimension ParentObject => base.ParentObject as IPCB_AngularDimension;

    public override int ObjectId
    {
        get { return 3012; }
    }
}
