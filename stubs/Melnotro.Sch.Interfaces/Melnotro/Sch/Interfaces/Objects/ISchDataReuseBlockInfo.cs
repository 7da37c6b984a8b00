// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataReuseBlockInfo.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataReuseBlockInfo
    {
    }
}
