// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessPin.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessPin : ISchDataPin
    {
    }
}
