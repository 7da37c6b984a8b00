// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.ConductorsCountType: how many conductors a plane or polygon relief connects with. No caller names a value.
namespace Melnotro.ConstraintsManager.Implementation.Rules
{
    public enum ConductorsCountType
    {
    }
}
