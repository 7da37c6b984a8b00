// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataSheetSymbol.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetSymbol
    {
    }
}
