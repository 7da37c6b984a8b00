// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheetFileName.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetFileName : ISchDataLabel
    {
    }
}
