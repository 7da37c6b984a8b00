// Stand-in for the host's Melnotro.Edp.Interfaces.VaultService.IComponentSource: one entry of the "Source" choice.
namespace Melnotro.Edp.Interfaces.VaultService
{
    public interface IComponentSource
    {
        string Name { get; }

        /// <summary>The header the entry is listed under.</summary>
        string GroupName { get; }
    }
}
