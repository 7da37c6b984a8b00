// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataParameterSet.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataParameterSet
    {
    }
}
