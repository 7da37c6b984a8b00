/*
 * Counts one violation for each component whose layer is not a signal layer, wrapping the
 * component's layer id in a V7_Layer to ask that question; IsTypeForCheck skips all other object
 * types.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using PCB;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    public class ComponentOnNonSignalLayerCheck : HealthCheckPrimitiveBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_ComponentOnNonSignalLayer;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Components.NonSignalLayer";
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive as IPCB_Component != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, Common.IHealthCheckCommonContext argContext, Common.IHealthCheckUniqueContext argUniqueContext)
        {
            var component = argPrimitive as IPCB_Component;
            // A component on a signal layer gives 0, and any other layer gives exactly 1.
            return new V7_Layer(component.GetState_V7Layer()).IsSignalLayer() ? 0 : 1;
        }
    }
}
