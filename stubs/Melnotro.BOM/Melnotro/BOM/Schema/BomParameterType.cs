// Stand-in for the host BOM engine's enum Melnotro.BOM.Schema.BomParameterType.
namespace Melnotro.BOM.Schema
{
    public enum BomParameterType
    {
        String,
        Integer,
        Float
    }
}
