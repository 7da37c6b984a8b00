/*
 * Implements the health-check manager and observable interfaces without running any checks: each
 * call only writes its own name to the logger at Info level. Every log call runs through
 * SafeAPIExecutor with a null logger. The call is skipped when the product's health-check monitor
 * mode is NONE, and any exception it throws is swallowed without being logged. The two getters
 * always return null, so callers must cope with a missing storage and trait.
 */
namespace Melnotro.HealthChecker
{
    using RT_PCB;
    using RT_LoggerInterfaces;

    /// <summary>
    /// This class can be used for any fail rules
    /// </summary>
    public class HealthCheckManagerOnFailStub : IPCB_HealthCheckManager, IPCB_HealthCheckManagerObservable
    {
        public HealthCheckManagerOnFailStub(ILogger argLogger)
        {
            logger = argLogger;
        }

        public void CheckObjects(THealthCheckScope argHealthCheckScope, IPCB_Canceler argCanceler)
        {
            SafeAPIExecutor.Execute(() =>
            {
                // The suffix 1 or 2 tells the scope overload apart from the id overload in the
                // log.
                logger?.Info(ClassNameGetter.Get(this) + ".CheckObjects1");
            },
            null);
        }

        public void CheckObjects(THealthCheckId argHealthCheckId, IPCB_Canceler argCanceler)
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".CheckObjects2");
            },
                null);
        }

        public void ResendLastResults(THealthCheckId argHealthCheckId)
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".ResendLastResults");
            },
                null);
        }

        /// <summary>
        /// The observer is not kept, so it never receives callbacks.
        /// </summary>
        public void AddObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver)
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".AddObserver");
            },
                null);
        }

        public void RemoveObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver)
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".RemoveObserver");
            },
                null);
        }

        public IPCB_HealthChecksStorage GetHealthChecksStorage()
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".GetHealthChecksStorage");
            },
                null);

            return null;
        }

        public IPCB_HealthCheckTypeTrait GetHealthCheckTypeTrait(THealthCheckId argHealthCheckId)
        {
            SafeAPIExecutor.Execute(() =>
            {
                logger?.Info(ClassNameGetter.Get(this) + ".GetHealthCheckTypeTrait");
            },
                null);

            return null;
        }

        private ILogger logger;
    }
}
