// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessDocument.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessDocument : ISchDataDocument
    {
    }
}
