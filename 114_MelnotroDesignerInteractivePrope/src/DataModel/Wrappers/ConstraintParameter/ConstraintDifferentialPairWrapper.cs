/*
 * Presents a schematic differential pair as an editable parameter row with a fixed name. Reads
 * return the pair's current name. Writes go through the data object's SetConstraintClassName, the
 * same call the class wrapper uses.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;

internal class ConstraintDifferentialPairWrapper : ConstraintParameterWrapper
{
    public RT_SchConstraintsManager.ISchConstraintDifferentialPair SchConstraintDifferentialPair { get; private set; }

    public override string Name => DiffPairNameParameterName;

    public override string Value
    {
        get => SchConstraintDifferentialPair.GetName();
        set => DataObject.SetConstraintClassName(this, value);
    }

    public override bool DisableInPlaceEdit => false;

    public ConstraintDifferentialPairWrapper(
        RT_SchConstraintsManager.ISchConstraintDifferentialPair schConstraintDifferentialPair,
        ISchConstraintGroupEditDataObject dataObject)
        : base(dataObject)
    {
        SchConstraintDifferentialPair = schConstraintDifferentialPair;
    }
}
