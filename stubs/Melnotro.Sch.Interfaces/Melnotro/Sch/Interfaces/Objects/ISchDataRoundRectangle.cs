// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataRoundRectangle.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRoundRectangle
    {
    }
}
