/*
 * Immutable display model for one project template. It copies the template data, derives a group
 * label and a default project name from the project type, and records where the template came
 * from. NameProjectType and LocationName are the grouping keys of the template list. Enterprise
 * templates with no location name are labelled "Local".
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using TemplateLocation = Melnotro.ProjectDialogs.Interfaces.Enums.TemplateLocation;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class ProjectTemplateViewModel : NotifyPropertyChangedBase, ITemplateLocationContainer
    {
        private const string Local = "Local";

        public ProjectTemplateViewModel(ProjectTemplate template, TemplateLocation templateLocation,
            string locationName = "")
        {
            this.ProjectType = template.ProjectType;
            this.TemplateName = template.TemplateName;
            this.ProjectLink = template.ProjectLink;
            this.Kind = template.Kind;
            this.NameProjectType = GetNameProjectType(template.ProjectType);
            this.DefaultProjectName = GetDefaultProjectName(template.ProjectType);
            this.Location = templateLocation;
            // For example, an installed template passed with Enterprise and no name gets "Local".
            // A server template keeps the server name it was given, and an Unlocated default keeps
            // the empty string.
            this.LocationName = templateLocation == TemplateLocation.Enterprise && string.IsNullOrEmpty(locationName)
                ? Local
                : locationName;
        }

        public ProjectType ProjectType { get; }
        public string NameProjectType { get; }
        public string TemplateName { get; }
        public string ProjectLink { get; }
        public string Kind { get; }
        public string DefaultProjectName { get; }
        public string LocationName { get; }
        public TemplateLocation Location { get; }

        /// <summary>
        /// Label used as the first grouping key of the template list. Any type outside these five
        /// throws, so the constructor fails for an unknown type.
        /// </summary>
        private string GetNameProjectType(ProjectType projectType)
        {
            switch (projectType)
            {
                case ProjectType.PcbProject:
                    return "PCB";
                case ProjectType.MultiBoardProject:
                    return "Multiboard";
                case ProjectType.IntergratedLibraryProject:
                    return "Intergrated Library";
                case ProjectType.ScriptProject:
                    return "Script Project";
                case ProjectType.HarnessProject:
                    return "Harness";
                default:
                    throw new ArgumentOutOfRangeException(nameof(projectType), projectType, null);
            }
        }

        /// <summary>
        /// Base name proposed for a new project of this type. Unknown types throw here in the same
        /// way as in GetNameProjectType.
        /// </summary>
        private string GetDefaultProjectName(ProjectType projectType)
        {
            switch (projectType)
            {
                case ProjectType.PcbProject:
                    return $"PCB_Project";
                case ProjectType.MultiBoardProject:
                    return $"MultiBoard_Project";
                case ProjectType.IntergratedLibraryProject:
                    return $"Integrated_Library";
                case ProjectType.ScriptProject:
                    return $"Script_Project";
                case ProjectType.HarnessProject:
                    return $"Harness_Project";
                default:
                    throw new ArgumentOutOfRangeException(nameof(projectType), projectType, null);
            }
        }
    }
}
