/*
 * Detects a layer stack whose solder mask or paste layers are out of order. For every substack it
 * walks the layers of each class from First through Next. It reports one violation if any layer
 * has a smaller V7 layer id than the layer before it. As a bool check, its count is only ever 0 or
 * 1.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using PCB;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    public class LayerIndicesDisorderCheck : HealthCheckBase, IBoolHealthCheck
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_LayerIndicesDispute;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Layers.IndexesDisorder";
        }

        protected override bool IsTypeForCheck(IAgileObject argLayerStack)
        {
            return argLayerStack as IPCB_MasterLayerStack != null;
        }

        protected override int GetViolationsCount(IAgileObject argLayerStack, Common.IHealthCheckCommonContext argContext, Common.IHealthCheckUniqueContext argUniqueContext)
        {
            var layerStack = argLayerStack as IPCB_MasterLayerStack;
            // Обработка верхнего и нижнего стека масок и паст
            if (IsMasterLayersReordered(layerStack, TLayerClassID.eLayerClass_SolderMask) ||
                IsMasterLayersReordered(layerStack, TLayerClassID.eLayerClass_Paste))
            {
                // Either class being out of order gives a single violation; paste is examined only
                // when the masks are in order.
                return 1;
            }
            return 0;
        }

        private static bool IsMasterLayersReordered(IPCB_MasterLayerStack argLayerStack, TLayerClassID argLayerClass)
        {
            for (int i = 0, substackCount = argLayerStack.SubstackCount(); i < substackCount; ++i)
            {
                if (IsLayersReordered(argLayerStack.GetState_Substacks(i), argLayerClass))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsLayersReordered(IPCB_LayerStack argLayerStack, TLayerClassID argLayerClass)
        {
            IPCB_LayerObject next, current;
            // An empty class gives a null start, so the loop never runs; a single layer breaks out
            // on the first Next.
            next = current = argLayerStack.First(argLayerClass);
            while (next != null)
            {
                next = argLayerStack.Next(argLayerClass, next);
                if (next == null)
                {
                    break;
                }
                // Ids 3, 7, 5 stop at 5 < 7 and report disorder; equal ids are not treated as
                // disorder.
                if (next.V7_LayerID().ID < current.V7_LayerID().ID)
                {
                    return true;
                }
                current = next;
            }
            return false;
        }
    }
}
