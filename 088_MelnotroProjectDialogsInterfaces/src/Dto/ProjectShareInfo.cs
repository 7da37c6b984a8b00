/*
 * Pairs a Project with the array of ProjectShareItem entries it is shared through.
 */
using Melnotro.Sdk.DxpAppServer.Projects;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ProjectShareInfo
    {
        public Project ProjectData { get; set; }

        public ProjectShareItem[] Shares { get; set; }
    }
}
