// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessWire.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessWire : ISchDataWire
    {
        Rt_Schematic.TSize GetLineWidth();
    }
}
