/*
 * Answers whether a given ProjectType is supported.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IProjectTypeSupportedProvider
    {
        bool IsProjectTypeSupported(ProjectType projectType);
    }
}
