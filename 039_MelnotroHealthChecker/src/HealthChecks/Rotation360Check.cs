/*
 * Flags components whose rotation is stored as 360 degrees, and offers a board-wide fix. Get
 * builds a CommonFixer for each board that sends the PCB:OptimizeComponentRotation process, with
 * empty parameters, to the current view. Each record keeps that fixer.
 */
using System;
using System.Text;
using DXP;
using PCBInterfaces;
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    public class Rotation360Check : HealthCheckPrimitiveBase, IDynamicContextGetter
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_360degreesAngles;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Components.360degreesRotation";
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            var mCount = GetViolationsCount(argPrimitive, argContext, null);
            if (mCount <= 0)
            {
                return null;
            }
            // If the context is not a CommonFixer, the record receives null in its place.
            return new HealthCheckRotation360Record(
                HealthCheckId(),
                mCount,
                argPrimitive as IPCB_Component,
                argContext as CommonFixer);
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return (argPrimitive as IPCB_Component) != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            // A rotation of 359.9995 gives 0.0005 and is flagged; 0 gives 360 and 359.9 gives 0.1,
            // and neither is flagged.
            var value = Math.Abs((argPrimitive as IPCB_Component).GetState_Rotation() - 360.0d);
            return value < 0.001 ? 1 : 0;
        }

        IHealthCheckCommonContext IDynamicContextGetter.Get(IPCB_Board2 argBoard)
        {
            if (argBoard == null)
            {
                // The board is required, although the fixer reads the current view when it runs
                // rather than this board.
                throw new ArgumentNullException("argBoard");
            }
            return new CommonFixer(() => {
					// No message is sent when the client is not an IProcessLauncher.
					IServerDocumentView documentView = GlobalVars.Client.GetCurrentView();
					(GlobalVars.Client as IProcessLauncher)
						?.SendMessage(new StringBuilder("PCB:OptimizeComponentRotation"), new StringBuilder(""), 0, documentView);
				});
        }
    }
}
