/*
 * Presents a schematic constraint class as a parameter row. The row's name depends on the kind of
 * class, its value is the class name read live, and edits go through the data object's
 * SetConstraintClassName.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;

public class ConstraintClassWrapper : ConstraintParameterWrapper
{
    public RT_SchConstraintsManager.ISchConstraintClass SchConstraintClass { get; }

    public override string Name
    {
        // Net classes use ClassNameParameterName. Every other class kind is labelled as a
        // differential pair class.
        get => SchConstraintClass is RT_SchConstraintsManager.ISchConstraintNetClass
            ? ClassNameParameterName
            : DiffPairClassNameParameterName;
    }

    public override string Value
    {
        get => SchConstraintClass.GetName();
        set => DataObject.SetConstraintClassName(this, value);
    }

    public override bool DisableInPlaceEdit => false;

    public ConstraintClassWrapper(
        RT_SchConstraintsManager.ISchConstraintClass schConstraintClass,
        ISchConstraintGroupEditDataObject dataObject)
        : base(dataObject)
    {
        SchConstraintClass = schConstraintClass;
    }
}
