/*
 * Runs an action unless the product's health-check monitor mode is NONE. Exceptions from the mode
 * lookup or from the action are not rethrown: they are logged at Debug level when a logger is
 * given. A failure while logging is ignored.
 */
namespace Melnotro.HealthChecker
{
    using System;
    using EDP;
    using RT_LoggerInterfaces;
    using RT_ProductFeatures.Types;

    public static class SafeAPIExecutor
    {
        public static void Execute(Action argTask, ILogger argLogger)
        {
            try
            {
                if (GlobalVars.ProductFeatures.GetPCBFeatures().HealthCheckMonitor() ==
                    THealthCheckMonitor_Mode.admHEALTHCHECKMONITOR_NONE)
                    return;

                argTask();
            }
            catch (Exception exception)
            {
                try
                {
                    argLogger?.Debug(exception.ToString());
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }
    }
}
