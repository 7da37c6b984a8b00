// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataStraightPolygon.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataStraightPolygon
    {
    }
}
