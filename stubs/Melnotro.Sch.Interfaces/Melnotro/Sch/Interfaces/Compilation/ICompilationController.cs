// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.ICompilationController.
namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface ICompilationController
    {
        bool SuspendCompilation(string projectPath);
        bool ResumeCompilation(string projectPath);
        bool IsSuspended(string projectPath);
    }
}
