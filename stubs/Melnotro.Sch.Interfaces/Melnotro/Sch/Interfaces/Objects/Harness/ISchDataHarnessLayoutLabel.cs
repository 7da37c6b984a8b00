// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessLayoutLabel.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessLayoutLabel : ISchDataLabel
    {
    }
}
