// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessComponent.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessComponent : ISchDataComponent
    {
    }
}
