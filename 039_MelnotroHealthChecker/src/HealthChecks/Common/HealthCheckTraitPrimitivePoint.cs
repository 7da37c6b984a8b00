/*
 * Adds a zoom helper for traits that navigate to a point. It sends a PCB zoom command to the
 * current view.
 */
using DXP;
using RT_ClientServerInterface;
using RT_PCB;
using System.Text;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckTraitPrimitivePoint : HealthCheckTraitPrimitive
    {
        private const string PcbZoomCommandName = "PCB:Zoom";

        public HealthCheckTraitPrimitivePoint(RT_ProductFeatureInterfaces.IProductFeatures argProductFeatures, RT_PCB.IPCB_Board argBoard)
            : base(argProductFeatures, argBoard)
        {
        }

        protected static void ZoomToPoint(RT_PCB.TCoordPoint argPoint)
        {
            IServerDocumentView documentView = GlobalVars.Client.GetCurrentView();

            // Both corners get the same point, so the zoom area collapses onto that location. The
            // values are labelled mil, so callers must pass mils: point (1200, 800) sends
            // Location1.X=1200mil and Location2.X=1200mil.
            string message = string.Format("Action=AREA_DYNAMICZOOM|Location1.X={0}mil|Location2.X={1}mil|Location1.Y={2}mil|Location2.Y={3}mil", argPoint.x, argPoint.x, argPoint.y, argPoint.y);

            (GlobalVars.Client as IProcessLauncher)?.SendMessage(new StringBuilder(PcbZoomCommandName), new StringBuilder(message), message.Length, documentView);
        }
    }
}
