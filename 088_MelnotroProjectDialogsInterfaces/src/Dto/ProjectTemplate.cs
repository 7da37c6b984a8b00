/*
 * Template entry from IProjectService: a kind, a template name, a project link and its
 * ProjectType.
 */
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class ProjectTemplate
    {
        public string Kind { get; set; }

        public string TemplateName { get; set; }

        public string ProjectLink { get; set; }

        public ProjectType ProjectType { get; set; }
    }
}
