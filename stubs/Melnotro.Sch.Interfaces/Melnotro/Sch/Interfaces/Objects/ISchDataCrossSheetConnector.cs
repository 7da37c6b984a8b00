// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataCrossSheetConnector: a power-object shape that links a net to other sheets.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataCrossSheetConnector : ISchDataPower
    {
    }
}
