/*
 * Counts a via as one violation when its drill layer pair is not among the drill pairs defined in
 * the layer stack manager. For each board, IDynamicContextGetter.Get loads the layer stack manager
 * and gathers drill pairs from the board's default stack and from every indexed stack. It puts
 * these pairs into a CommonContext. GetViolationsCount then tests each via's pair against that
 * context.
 */
namespace Melnotro.HealthChecker
{
    using System;
    using System.Collections.Generic;
    using HealthChecks.Common;
    using DXP;
    using RT_PCB;
    using PCBInterfaces;

    public class ViaNoDrillSpanCheck : HealthCheckPrimitiveBase, IDynamicContextGetter
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.ViaNoDrillSpan;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Via.NoDrillSpan";
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive is IPCB_Via2;
        }

        /// <summary>
        /// Counter-hole vias return 0 before the context is examined. They therefore pass even when
        /// the context is null or of another type, a case that otherwise throws
        /// ArgumentNullException. Vias without a drill layer pair also yield 0.
        /// </summary>
        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext,
            IHealthCheckUniqueContext argUniqueContext)
        {
            var via = argPrimitive as IPCB_Via2;
            if (via.IsCounterHole())
                return 0;

            var context = argContext as CommonContext;

            if (context == null)
                throw new ArgumentNullException("argContext");

            var pair = via.FindDrillLayerPair();
            if (pair == null) return 0;

            if (!context.IsInLayerStackManager(pair))
                return 1;

            return 0;
        }

        /// <summary>
        /// Returns null when the layer stack manager module or the board's layer stack provider
        /// cannot be obtained. The provider is removed in finally, so it is released even if
        /// reading the stacks throws. If the default stack also appears among the indexed stacks,
        /// its pairs are added twice, which does not matter because the context only tests
        /// membership.
        /// </summary>
        IHealthCheckCommonContext IDynamicContextGetter.Get(IPCB_Board2 board)
        {
            var lsm = GetLSM();

            if (lsm == null)
                return null;

            var provider = lsm.GetLayerStackProvider(board);
            var drillPairs = new List<DrillPairWrapper>();

            if (provider == null)
                return null;

            try
            {
                var layerStacksCount = provider.GetLayerStacksCount();
                AddDrillPairsFromStack(provider.GetDefaultStack(), drillPairs);
                for (var i = 0; i < layerStacksCount; i++)
                {
                    AddDrillPairsFromStack(provider.GetLayerStackInfo(i), drillPairs);
                }
            }
            finally
            {
                lsm.RemoveLayerStackProvider(board);
            }

            return new CommonContext(drillPairs);
        }

        /// <summary>
        /// With the default argTry of 1, a missing module is started once and then looked up again
        /// with argTry 0. That second lookup returns null instead of retrying, so at most one start
        /// is attempted.
        /// </summary>
        private static Rt_LayerStackManager.Interfaces.ILayerStackManager GetLSM(int argTry = 1)
        {
            var client = GlobalVars.Client;
            var serverModule = client?.GetServerModuleByName("LayerStackManager");

            if (serverModule != null)
            {
                return serverModule as Rt_LayerStackManager.Interfaces.ILayerStackManager;
            }

            if (argTry == 0)
                return null;

            client?.StartServer("LayerStackManager");
            return GetLSM(argTry - 1);
        }

        private static void AddDrillPairsFromStack(
            Rt_LayerStackManager.Interfaces.ILayerStackInfo argStack, List<DrillPairWrapper> drillPairs)
        {
            if (argStack == null)
                return;

            var drillPairsCount = argStack.GetDrillPairCount();
            for (var i = 0; i < drillPairsCount; i++)
            {
                var pair = argStack.GetDrillPairInfo(i);
                if (pair != null)
                    drillPairs.Add(new DrillPairWrapper(pair));
            }
        }

        public class CommonContext : IHealthCheckCommonContext
        {
            public CommonContext(List<DrillPairWrapper> argDrillPairs)
            {
                if (argDrillPairs == null)
                    throw new ArgumentNullException("argDrillPairs");

                drillPairs = argDrillPairs;
            }

            /// <summary>
            /// Contains compares a freshly built wrapper with the stored ones through
            /// DrillPairWrapper's Equals.
            /// </summary>
            public bool IsInLayerStackManager(IPCB_DrillLayerPair argLayerPair)
            {
                return drillPairs.Contains(new DrillPairWrapper(argLayerPair));
            }

            private readonly List<DrillPairWrapper> drillPairs;
        }
    }
}
