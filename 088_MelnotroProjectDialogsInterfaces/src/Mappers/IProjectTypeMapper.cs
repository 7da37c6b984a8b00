using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Mappers
{
    /// <summary>
    /// Maps the projects service's project type names to ProjectType and back.
    /// </summary>
    public interface IProjectTypeMapper
    {
        ProjectType ToEnum(string projectType);

        string ToString(ProjectType projectType);
    }
}
