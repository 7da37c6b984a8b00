// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheetName.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetName : ISchDataLabel
    {
    }
}
