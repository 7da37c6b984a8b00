// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataHarnessEntry.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataHarnessEntry : ISchDataBasicEntry
    {
    }
}
