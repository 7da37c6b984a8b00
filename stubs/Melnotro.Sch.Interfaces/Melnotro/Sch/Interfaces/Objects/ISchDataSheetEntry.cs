// Stand-in for the host's Melnotro.Sch.Interfaces Melnotro.Sch.Interfaces.Objects.ISchDataSheetEntry.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetEntry
    {
    }
}
