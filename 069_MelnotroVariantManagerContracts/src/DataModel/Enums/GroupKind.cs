/*
 * Kinds of group; SchDocument and Sheet are aliases with the same values as Schematic and
 * SheetSymbol, and Undefined is zero.
 */
namespace Melnotro.VariantManager.Contracts.DataModel.Enums
{
    public enum GroupKind
    {
        Undefined,
        Schematic,
        SheetSymbol,
        ComponentClass,
        ManualCreated,
        Parameter,
        EngineeringChangeOrder,
        Option,
        SchDocument = Schematic,
        Sheet = SheetSymbol
    }
}
