/*
 * Drives the create-project dialog. It holds the navigation pane and the dialog's persisted sizes,
 * and exposes a create command that is enabled only when the selected category is a create-project
 * category that allows creation. Running the command times the category's Validate call, stores
 * the duration, and raises ProjectCreate on success; BuildCreateProjectResult then asks the same
 * selected category for the result. Sizes are loaded and saved through the preference service by
 * property name.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows.Input;
using Melnotro.Common.Wpf.Extensions;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.Services.CreateDialog;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Sizes start at the form defaults and are replaced by saved values when
        /// LoadUILayoutAndSettings runs.
        /// </summary>
        private double dialogWidth = DialogPreferenceService.FormPreferences.Defaults.DialogWidth;
        private double dialogHeight = DialogPreferenceService.FormPreferences.Defaults.DialogHeight;
        private double templatePaneWidth = DialogPreferenceService.FormPreferences.Defaults.TemplatePaneWidth;
        private readonly IPreferenceService settingsService;

        public CreateProjectDialogViewModel(NavigationPaneViewModel navigationPane, IPreferenceService settingsService)
        {
            NavigationPane = navigationPane;
            this.settingsService = settingsService;
            ValidateDuration = 0;
            CreateProjectCommand = new SimpleCommand(CreateProject, CanCreateProject);
        }

        public NavigationPaneViewModel NavigationPane { get; }

        /// <summary>
        /// Milliseconds spent in the last Validate call. It stays 0 until the command first
        /// completes validation.
        /// </summary>
        public long ValidateDuration { get; private set; }

        public double DialogWidth
        {
            get => dialogWidth;
            set
            {
                // The default width is passed in. Its exact use depends on
                // SetLengthForHeightWidth.
                SetLengthForHeightWidth(ref dialogWidth, value, DialogPreferenceService.FormPreferences.Defaults.DialogWidth, nameof(DialogWidth));
            }
        }

        public double DialogHeight
        {
            get => dialogHeight;
            set
            {
                SetLengthForHeightWidth(ref dialogHeight, value, DialogPreferenceService.FormPreferences.Defaults.DialogHeight, nameof(DialogHeight));
            }
        }

        public double TemplatePaneWidth
        {
            get => templatePaneWidth;
            set => Set(ref templatePaneWidth, value);
        }
        
        /// <summary>
        /// Raised only after validation returns true.
        /// </summary>
        public event EventHandler<EventArgs> ProjectCreate;

        /// <summary>
        /// Navigation-pane settings are saved only when includeSettings is true; the three layout
        /// sizes are saved every time.
        /// </summary>
        internal void SaveUILayoutAndSettings(bool includeSettings)
        {
            if(includeSettings)
            {
                NavigationPane.SaveUISettings();
            }
            settingsService.SaveDialogProperties(this, new[] { nameof(DialogWidth), nameof(DialogHeight), nameof(TemplatePaneWidth) });
        }

        internal void LoadUILayoutAndSettings(string focusedCategory)
        {
            // Sizes are restored before the navigation pane loads its settings and focuses the
            // given category.
            settingsService.LoadDialogProperties(this, new[] { nameof(DialogWidth), nameof(DialogHeight), nameof(TemplatePaneWidth) });
            NavigationPane.LoadUISettings(focusedCategory);
        }

        public CreateProjectResult BuildCreateProjectResult()
        {
            // Requires the selected category to be a CreateProjectCategoryBaseViewModel; a
            // category of another type makes the cast throw.
            return ((CreateProjectCategoryBaseViewModel)(object)NavigationPane.SelectedCategory).BuildCreateProjectResult();
        }

        public ICommand CreateProjectCommand { get; }

        private bool CanCreateProject()
            => (NavigationPane.SelectedCategory as CreateProjectCategoryBaseViewModel)?.CanCreateProject() ?? false;

        private void CreateProject()
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                // The running stopwatch is handed to the category, and its total is stored whether
                // validation returns true or false.
                bool validateSucceededSuccessfully = ((CreateProjectCategoryBaseViewModel)(object)NavigationPane.SelectedCategory).Validate(sw);
                sw.Stop();

                ValidateDuration = sw.ElapsedMilliseconds;

                if (validateSucceededSuccessfully)
                {
                    ProjectCreate?.Invoke(this, new EventArgs());
                }

            }
            catch (CommunicationException exception)
            {
                // Only communication errors are caught and shown. In that case ValidateDuration
                // keeps its previous value, and other exceptions propagate.
                MessageBox.ShowError(exception.FlattenMessage(), "Error");
            }
        }
    }
}
