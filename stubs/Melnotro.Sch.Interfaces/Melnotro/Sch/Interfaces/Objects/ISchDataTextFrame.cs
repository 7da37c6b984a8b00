// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataTextFrame.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataTextFrame
    {
    }
}
