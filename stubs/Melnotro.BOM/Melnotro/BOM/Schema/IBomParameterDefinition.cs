// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomParameterDefinition.
namespace Melnotro.BOM.Schema
{
    public interface IBomParameterDefinition
    {
        string Name { get; }

        BomParameterType Type { get; }
    }
}
