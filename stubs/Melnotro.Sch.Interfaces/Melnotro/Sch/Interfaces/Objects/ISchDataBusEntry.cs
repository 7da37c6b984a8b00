// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataBusEntry.

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataBusEntry : ISchDataLine
    {
    }
}
