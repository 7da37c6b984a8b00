// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataVirtualParameter.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataVirtualParameter : ISchDataGraphicalObject
    {
    }
}
