using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters
{
    /// <summary>
    /// Because ProjectParameters contains grouped parameters,
    /// it's need to show correspond grouped elements in view.
    /// </summary>
    public class GroupedParameterViewModel : ProjectParameterViewModel
    {
        /// <summary>
        /// The expanded state of each group is kept in the shared settings by group name, so every
        /// parameter in a group expands or collapses together.
        /// </summary>
        private readonly ProjectParametersUiSettings uiSettings;

        /// <summary>
        /// Used when there is no parameter DTO to copy from.
        /// </summary>
        public GroupedParameterViewModel(ProjectParametersUiSettings uiSettings)
        {
            this.uiSettings = uiSettings;
        }

        public GroupedParameterViewModel(ManagedProjectParameter parameter, ProjectParametersUiSettings uiSettings)
            : base(parameter)
        {
            this.uiSettings = uiSettings;
        }

        public string ShortName { get; internal set; }

        public string Group { get; internal set; }

        /// <summary>
        /// Reads and writes go straight to the settings keyed by Group, so Group must be set before
        /// the view binds IsExpanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return uiSettings.GetIsGroupExpanded(Group); }
            set { uiSettings.SetIsGroupExpanded(Group, value); }
        }
    }

    /// <summary>
    /// This type is designed for parameters with 'datafile' and 'image' types,
    /// that contains file names from version server.
    /// In OpenDB dialog this parameters will be shown as ',dll | .pcb' text, but in tooltip
    /// will be full file name list in primary view.
    /// </summary>
    public class FilesParameterViewModel : ProjectParameterViewModel
    {
        public string IconPath { get; internal set; }
        public string IconText { get; internal set; }
        public string FileCount { get; internal set; }
    }
}
