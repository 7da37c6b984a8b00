/*
 * Returns the two ends of a bus range from a wide signal's kind and width.
 */
#nullable enable

using Melnotro.Sch.SignalCreator.Model;
using Rt_Util;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public static class NetBaseAdapterUtils
    {
        /// <summary>
        /// Single-bit kinds give 0 at both ends. With width 8, a simple range gives (0, 7) across
        /// the two methods, and any other kind gives (7, 0).
        /// </summary>
        public static int GetBusRangeValue1(WideSignalContext signalContext)
        {
            var busKind = signalContext.Kind;
            if (busKind == TBusKind.eBusKind_NLBit || busKind == TBusKind.eBusKind_SimpleBit)
            {
                return 0;
            }

            return busKind != TBusKind.eBusKind_SimpleRange ? signalContext.Width - 1 : 0;
        }

        public static int GetBusRangeValue2(WideSignalContext signalContext)
        {
            var busKind = signalContext.Kind;
            if (busKind == TBusKind.eBusKind_NLBit || busKind == TBusKind.eBusKind_SimpleBit)
            {
                return 0;
            }

            return busKind == TBusKind.eBusKind_SimpleRange ? signalContext.Width - 1 : 0;
        }
    }
}
