// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IVcsCommandService.
namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IVcsCommandService
    {
        IStorageManagerCommandProxy StorageManagerCommandProxy { get; }
        ISvnDbLibCommandHandler SvnDbLibCommandHandler { get; }
    }
}
