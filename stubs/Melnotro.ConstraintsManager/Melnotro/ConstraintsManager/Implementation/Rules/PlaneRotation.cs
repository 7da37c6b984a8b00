// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.PlaneRotation: the angle of a relief's conductors. No caller names a value.
namespace Melnotro.ConstraintsManager.Implementation.Rules
{
    public enum PlaneRotation
    {
    }
}
