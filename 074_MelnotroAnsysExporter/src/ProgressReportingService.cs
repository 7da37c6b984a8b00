/*
 * Thin wrappers over the DXP progress calls: Start sets the status text and phase count, each
 * ProgressStep advances by one, and Finish ends it.
 */
using DXP;

namespace Melnotro.Ansys.Exporter
{
    public static class ProgressReportingService
    {
        public static void Start(string statusBarText, int phaseCount)
        {
            Utils.PercentInit(statusBarText, phaseCount);
        }

        public static void ProgressStep()
        {
            Utils.PercentUpdateByNumber(1);
        }

        public static void Finish()
        {
            Utils.PercentFinish();
        }
    }
}
