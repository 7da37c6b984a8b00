// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataParameter.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataParameter
    {
    }
}
