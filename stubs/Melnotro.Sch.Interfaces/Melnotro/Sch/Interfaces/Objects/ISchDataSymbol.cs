// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataSymbol.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSymbol
    {
    }
}
