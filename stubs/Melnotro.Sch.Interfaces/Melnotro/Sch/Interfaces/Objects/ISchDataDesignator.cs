// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataDesignator.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataDesignator : ISchDataParameter
    {
    }
}
