// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Helpers.ConnectionHelper: connection kind checks.
using RT_SystemDesign.ECO;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Helpers
{
    public static class ConnectionHelper
    {
        public static bool IsHarnessOrCable(LogicalConnection connection) =>
            connection.ConnectionType == TSdConnectionType.sdctHarness || connection.ConnectionType == TSdConnectionType.sdctCable;
    }
}
