// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataHarnessConnector.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataHarnessConnector : ISchDataRectangularEntryContainer
    {
        TLeftRightSide GetSide();
        int GetPrimaryConnectionPosition();
        ISchDataLabel GetConnectorType();
    }
}
