// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataReuseBlockPartInfo: one object of a reuse block, by its unique id on the sheet and in the block.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataReuseBlockPartInfo
    {
        string GetUniqueId();
        string GetUniqueIdInReuseBlock();
        bool IsPresent { get; set; }
    }
}
