// Stand-in for the host BOM engine's enum Melnotro.BOM.Schema.BomParameterSource.
namespace Melnotro.BOM.Schema
{
    public enum BomParameterSource
    {
        Component,
        System,
        BomCalculation
    }
}
