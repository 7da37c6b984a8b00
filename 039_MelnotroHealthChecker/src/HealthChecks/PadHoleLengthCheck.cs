/*
 * Flags pads whose square or slot hole has a width smaller than its size, one violation per pad;
 * round holes and other hole types are never flagged.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Проверка нарушений геометрических размеров площадок (Pad).
    /// </summary>
    public class PadHoleLengthCheck : HealthCheckPrimitiveBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_HoleLengthLessSize;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Pad.HoleLengthLessSize";
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive as IPCB_Pad != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            var pad = argPrimitive as IPCB_Pad;
            // Only these two hole types are compared.
            if ((pad.GetState_HoleType() == TExtendedHoleType.eHoleSquare || pad.GetState_HoleType() == TExtendedHoleType.eHoleSlot))
            {
                // A width of 20 with a size of 30 is a violation; equal values, such as 30 and 30,
                // are not.
                if (pad.GetState_HoleWidth() < pad.GetState_HoleSize())
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
