// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessLogicalSignal : ISchDataLine
    {
    }
}
