/*
 * Base view model for a create-project category. It loads project templates from the project
 * service into a list and shows them through a grouped collection view. It also tracks the chosen
 * template and hands it to a project-details view model, which builds the creation result. The
 * constructor leaves the list empty, so InitProjectType must run before SelectedTemplate can hold
 * anything. A template reaches Project.UpdateTemplate when the category becomes selected, or when
 * the template changes while the category is already selected. Subclasses choose which project
 * types appear by overriding the Support properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using TemplateLocation = Melnotro.ProjectDialogs.Interfaces.Enums.TemplateLocation;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public abstract class CreateProjectCategoryBaseViewModel : CategoryBaseViewModel
    {
        protected readonly IActiveConnectionProvider ConnectionProvider;
        protected readonly IProjectService ProjectService;
        protected readonly IProjectTypeMapper ProjectTypeMapper;
        /// <summary>
        /// Backing list for ProjectTypes. It is a plain List that raises no change notifications,
        /// so the view only reflects changes after Refresh.
        /// </summary>
        private readonly List<ProjectTemplateViewModel> templates;
        private ProjectTemplateViewModel selectedTemplate;

        protected CreateProjectCategoryBaseViewModel(IProjectService projectService,
            IActiveConnectionProvider connectionProvider, ProjectDetailsViewModel projectViewModel)
        {
            this.ProjectService = projectService;
            this.Project = projectViewModel;
            this.ConnectionProvider = connectionProvider;
            this.templates = new List<ProjectTemplateViewModel>();
            this.ProjectTypes = CollectionViewSource.GetDefaultView(this.templates);
            this.InitGroupDescriptions();
        }

        /// <summary>
        /// Grouping by NameProjectType is always set. A second level by LocationName is added only
        /// when the list holds both Public (server) and Enterprise (local) templates, so with a
        /// single source there are no location headers. In the constructor the list is still empty,
        /// so only the first level is set there.
        /// </summary>
        private void InitGroupDescriptions()
        {
            this.ProjectTypes.GroupDescriptions.Clear();
            this.ProjectTypes.GroupDescriptions.Add(new PropertyGroupDescription("NameProjectType"));
            if (this.templates.Any(t => t.Location == TemplateLocation.Public))
            {
                if (this.templates.Any(t => t.Location == TemplateLocation.Enterprise))
                {
                    this.ProjectTypes.GroupDescriptions.Add(new PropertyGroupDescription("LocationName"));
                }
            }
        }

        /// <summary>
        /// Rebuilds the template list from the server and installed template sets. For example,
        /// with PCB and Harness supported and a connection present, the order is: default PCB,
        /// server PCB, local PCB, default Harness, server Harness, local Harness. The server set is
        /// fetched even when it is later skipped because there is no connection.
        /// </summary>
        public void InitProjectType()
        {
            this.templates.Clear();
            var serverTemplates = this.ProjectService.GetProjectTemplates(RT_Workspace.TTemplateSource.ServerProjects);
            var localTemplates = this.ProjectService.GetProjectTemplates(RT_Workspace.TTemplateSource.InstalledProjects);

            if (this.SupportPcbProject) AddProjectTemplatesByType(serverTemplates, localTemplates, ProjectType.PcbProject);
            if (this.SupportMultiBoardProject) AddProjectTemplatesByType(serverTemplates, localTemplates, ProjectType.MultiBoardProject);
            if (this.SupportHarnessProject) AddProjectTemplatesByType(serverTemplates, localTemplates, ProjectType.HarnessProject);
            this.ProjectTypes.Refresh();
            this.Project.Init();
            // Picks the first entry, which is the default template of the first supported type, or
            // null if no type is supported. This runs after Project.Init, so any UpdateTemplate it
            // triggers acts on the re-initialised details.
            this.SelectedTemplate = this.templates.FirstOrDefault();
            var storagePath = this.ProjectService.GetProjectPath();
            // A null or empty path from the service leaves the details' current local storage
            // unchanged.
            if (!string.IsNullOrEmpty(storagePath))
            {
                this.Project.SetDefaultLocalStorage(storagePath);
            }

            // Grouping is recomputed last because whether the location level applies depends on
            // the templates just loaded.
            this.InitGroupDescriptions();
        }

        /// <summary>
        /// For one project type, adds a default template with Unlocated location first. Server
        /// templates marked Public and labelled with the current server name follow, but only while
        /// connected. Installed templates marked Enterprise come last.
        /// </summary>
        private void AddProjectTemplatesByType(ProjectTemplate[] serverTemplates, ProjectTemplate[] localTemplates,
            ProjectType filterProjectType)
        {
            this.templates.Add(
                new ProjectTemplateViewModel(this.ProjectService.CreateDefault(filterProjectType), TemplateLocation.Unlocated));
            if (this.IsCloudTemplate)
            {
                var actualConnectionName = this.ConnectionProvider.GetServerName();
                this.templates.AddRange(GetProjectTemplateByType(serverTemplates, filterProjectType, TemplateLocation.Public,
                    actualConnectionName));
            }

            this.templates.AddRange(GetProjectTemplateByType(localTemplates, filterProjectType,TemplateLocation.Enterprise));
        }

        public bool IsCloudTemplate => this.ConnectionProvider.IsConnected;

        public ICollectionView ProjectTypes { get; }

        public ProjectTemplateViewModel SelectedTemplate
        {
            get { return this.selectedTemplate; }
            set { SetAndRun(ref this.selectedTemplate, value, SelectedTemplateChanged); }
        }

        /// <summary>
        /// Only pushes the template while this category is selected, so reloading a category that
        /// is not selected leaves its details untouched.
        /// </summary>
        private void SelectedTemplateChanged()
        {
            if (this.Selected && this.SelectedTemplate != null)
            {
                this.Project.UpdateTemplate(this.SelectedTemplate);
            }
        }

        public ProjectDetailsViewModel Project { get; }

        protected virtual bool SupportPcbProject => true;
        protected virtual bool SupportMultiBoardProject => this.ProjectService.IsSupportMultiBoardProject();
        protected virtual bool SupportIntergratedLibraryProject => true;
        protected virtual bool SupportScriptProject => true;
        protected virtual bool SupportHarnessProject => this.ProjectService.IsSupportHarnessProject();

        /// <summary>
        /// Lazy filter that wraps each template of the requested type with the given location and
        /// label. It is enumerated when the caller's AddRange consumes it. The
        /// ProjectTemplateViewModel constructor turns an empty label on an Enterprise template into
        /// "Local".
        /// </summary>
        private IEnumerable<ProjectTemplateViewModel> GetProjectTemplateByType(ProjectTemplate[] prjTemplates,
            ProjectType filterProjectType, TemplateLocation location, string locationName = "")
        {
            return prjTemplates.Where(tpl => tpl.ProjectType == filterProjectType)
                .Select(tpl => new ProjectTemplateViewModel(tpl, location, locationName));
        }

        public virtual bool CanCreateProject() => this.Project.CanCreate();

        /// <summary>
        /// Forwards to the details validation with its first flag set to true and passes the
        /// optional stopwatch through.
        /// </summary>
        public virtual bool Validate(Stopwatch stopwatch = null) => this.Project.Validate(true, stopwatch);

        public CreateProjectResult BuildCreateProjectResult() => new CreateProjectResult(this.Project.BuildParameters(),
            this.Project.Description, this.Project.GetProjectParameters(), this.Project.GetProjectDefaultAcls());

        /// <summary>
        /// Re-applies the current template on selection. This covers a template that was chosen
        /// while the category was not selected and was therefore skipped by
        /// SelectedTemplateChanged.
        /// </summary>
        public override void Select()
        {
            base.Select();
            if (this.SelectedTemplate != null)
            {
                this.Project.UpdateTemplate(this.SelectedTemplate);
            }
        }
    }
}
