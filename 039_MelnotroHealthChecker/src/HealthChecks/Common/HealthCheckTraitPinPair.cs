/*
 * Moves the board view to the xSignal behind a pin-pair health-check record, finding it by the
 * description text stored in the record.
 */
using PCBInterfaces;
using RT_ProductFeatureInterfaces;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckTraitPinPair : HealthCheckTraitPrimitive
    {
        /// <summary>
        /// Sentinel class name: it passes the non-empty guard in NavigateToxSignal and is then
        /// turned into an empty string before it reaches the navigator.
        /// </summary>
        private const string UndefinedValue = "N/A";

        public HealthCheckTraitPinPair(IProductFeatures argProductFeatures, RT_PCB.IPCB_Board argBoard)
            : base(argProductFeatures, argBoard)
        {
        }

        public override void NavigateTo(RT_PCB.IPCB_HealthCheckRecord argRecord, int argPos)
        {
            if (GetPrimitiveIfAvailable(argRecord) == null)
            {
                return;
            }
            var xsignalRecord = argRecord as RT_PCB.IPCB_HealthCheckPinPairRecord;
            // The record's description serves as the xSignal name, and highlighting is switched
            // on; if Board is not an IPCB_Board2, the cast yields null and the call does nothing.
            NavigateToxSignal((Board as IPCB_Board2), UndefinedValue, xsignalRecord.GetDescription(), true);
        }

        private static void NavigateToxSignal(IPCB_Board2 currentBoard, string xsignalClassName, string xsignalName, bool highlight = false)
        {
            if (currentBoard == null || string.IsNullOrEmpty(xsignalClassName) || string.IsNullOrEmpty(xsignalName))
            {
                return;
            }

            IPCBNavigatable navigator;
            if (CanNavigateToPcbNavigator(currentBoard, out navigator) && navigator != null)
            {
                navigator.NavigateToxSignal(xsignalClassName == UndefinedValue ? string.Empty : xsignalClassName, xsignalName, highlight);
            }
        }
    }
}
