// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessWiringDiagram.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessWiringDiagram : ISchDataHarnessDocument
    {
    }
}
