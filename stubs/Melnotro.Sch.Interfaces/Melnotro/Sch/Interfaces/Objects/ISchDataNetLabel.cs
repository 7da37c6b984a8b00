// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataNetLabel.

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataNetLabel : ISchDataLabel
    {
    }
}
