/*
 * Run returns a bool and, through its out parameter, a project path.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IBrowseProvider
    {
        bool Run(out string projectPath);
    }
}
