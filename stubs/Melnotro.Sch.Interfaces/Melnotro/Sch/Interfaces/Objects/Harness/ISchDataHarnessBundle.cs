// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessBundle.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessBundle : ISchDataWire
    {
    }
}
