/*
 * GetInfo yields a ProjectFileContents for a path; GetProjectExtensionByType maps a ProjectType to
 * an extension string.
 */
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface ILocalProjectInfoProvider
    {
        ProjectFileContents GetInfo(string path);

        string GetProjectExtensionByType(ProjectType type);
    }
}
