/*
 * Names two dimension text kinds, stroke and TrueType, and Stroke, being zero, is the default.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PcbDimensionTextKind
{
    Stroke,
    TrueType,
}
