// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsPreferences.
namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsPreferences
    {
        bool IsVcsEnabled();
    }
}
