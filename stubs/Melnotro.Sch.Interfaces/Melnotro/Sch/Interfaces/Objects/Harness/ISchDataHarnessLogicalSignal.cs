// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessLogicalSignal : ISchDataLine
    {
        string Connection1Comp { get; set; }
        string Connection1Pin { get; set; }
        string Connection2Comp { get; set; }
        string Connection2Pin { get; set; }
    }
}
