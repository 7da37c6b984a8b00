/*
 * Suspends continuous compilation of one project for as long as an instance is alive and resumes
 * it on Dispose. Both calls go through the compilation controller resolved from the IoC provider.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Compilation;

namespace Melnotro.Sch.Compilation.Compiler
{
    /// <summary>
    /// Follows the RAII concept: suspends the compilation on creation and resumes it on dispose.
    /// </summary>
    public class ContinuousCompilationSuspendGuard : System.IDisposable
    {
        private readonly string projectFileName;
        /// <summary>
        /// True only when the controller reported a successful suspend. This flag decides whether
        /// Dispose resumes.
        /// </summary>
        private bool isSuspended;

        public ContinuousCompilationSuspendGuard(string projectFileName)
        {
            this.projectFileName = projectFileName;
            Suspend();
        }

        private void Suspend()
        {
            if (isSuspended)
            {
                return;
            }
            // If SuspendCompilation returns false, the flag stays false and Dispose never calls
            // ResumeCompilation.
            isSuspended = IoCProvider.Resolve<ICompilationController>().SuspendCompilation(projectFileName);
        }

        private void Resume()
        {
            if (!isSuspended)
            {
                return;
            }
            IoCProvider.Resolve<ICompilationController>().ResumeCompilation(projectFileName);
            // Cleared after resuming, so a second Dispose does nothing.
            isSuspended = false;
        }

        public void Dispose()
        {
            Resume();
        }
    }
}
