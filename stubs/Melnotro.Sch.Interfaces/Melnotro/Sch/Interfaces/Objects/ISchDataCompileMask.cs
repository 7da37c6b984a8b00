// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataCompileMask.

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataCompileMask : ISchDataRectangle
    {
        bool GetCollapsed();
    }
}
