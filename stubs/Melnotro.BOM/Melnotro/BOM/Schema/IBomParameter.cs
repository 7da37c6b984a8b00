// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomParameter: a named value of a component.
namespace Melnotro.BOM.Schema
{
    public interface IBomParameter : IBomParameterDefinition
    {
        object Value { get; }

        string StrValue { get; }

        bool IsDefaultValue { get; }
    }
}
