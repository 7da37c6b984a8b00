/*
 * RunCloneDialog takes a source Project and returns a bool plus an OpeningManagedProject through
 * its out parameter.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IElectronicDesignDataProvider
    {
        bool RunCloneDialog(Project sourceProject, out OpeningManagedProject clonedProject);
    }
}
