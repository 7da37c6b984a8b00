// Stand-in for the host's interop interface DMObjectInteraction.Interfaces.IConstraintGroup.
namespace DMObjectInteraction.Interfaces
{
    public interface IConstraintGroup
    {
    }
}
