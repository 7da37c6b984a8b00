// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessLayoutDrawing.
namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessLayoutDrawing : ISchDataHarnessDocument
    {
    }
}
