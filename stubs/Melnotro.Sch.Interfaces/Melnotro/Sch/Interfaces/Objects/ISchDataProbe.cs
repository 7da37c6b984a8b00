// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataProbe.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataProbe : ISchDataParameterSet
    {
    }
}
