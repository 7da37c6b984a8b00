/*
 * Wraps a fix action so that Fix runs it at most once per instance; later calls return
 * immediately.
 */
using RT_PCB;
using System;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class CommonFixer : IHealthCheckCommonContext
    {
        private readonly System.Action fixerImpl;
        private bool processed = false;

        public CommonFixer(Action argFixerImpl)
        {
            this.fixerImpl = argFixerImpl;

            if (this.fixerImpl == null)
            {
                throw new ArgumentNullException("fixerImpl");
            }
        }

        public void Fix()
        {
            if (this.processed)
            {
                return;
            }

            this.fixerImpl();
            // Set only after the action returns. An action that throws therefore leaves the flag
            // false, and the next Fix runs it again.
            this.processed = true;
        }
    }
}
