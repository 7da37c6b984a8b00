// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataTemplate.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataTemplate
    {
    }
}
