// Stand-in for the host's Melnotro.Edp.Interfaces.EDP_EnumTypes: the host's shared enum constants.
namespace Melnotro.Edp.Interfaces
{
    public static class EDP_EnumTypes
    {
    }
}
