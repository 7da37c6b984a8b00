// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSignalHarness.

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSignalHarness : ISchDataWire
    {
    }
}
