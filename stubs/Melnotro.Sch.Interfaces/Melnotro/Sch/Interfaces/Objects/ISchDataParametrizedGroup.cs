// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataParametrizedGroup.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataParametrizedGroup
    {
    }
}
