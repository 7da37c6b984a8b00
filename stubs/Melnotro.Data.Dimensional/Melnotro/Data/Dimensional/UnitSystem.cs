// Stand-in for the host's Melnotro.Data.Dimensional.UnitSystem: the unit system a document shows its values in.
namespace Melnotro.Data.Dimensional
{
    public enum UnitSystem
    {
    }
}
