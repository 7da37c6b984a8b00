/*
 * Flags each embedded board on a panel whose layer stacks it reports as incompatible, giving one
 * violation per such board and none for other objects.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    public class PanelizedAndBoardStacksInconsistencyCheck : HealthCheckPrimitiveBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_PanelizedPcbStackDispute;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.PanelNonCompatibleStacks";
        }

        protected override bool IsTypeForCheck(IAgileObject argEmbeddedBoard)
        {
            return argEmbeddedBoard as IPCB_EmbeddedBoard != null;
        }

        protected override int GetViolationsCount(IAgileObject argEmbeddedBoard, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            // Compatibility is decided entirely by AreLayerStacksCompatible; this check adds no
            // rule of its own.
            return (argEmbeddedBoard as IPCB_EmbeddedBoard).AreLayerStacksCompatible() ? 0 : 1;
        }
    }
}
