/*
 * Runs a dialog that clones a project: it wraps a ClonedProjectDetailsViewModel, makes the dialog
 * taller or shorter when that view model's expandable content or parameter editor opens or closes,
 * and closes with a result once a valid target exists. Init passes the source project to
 * ProjectVm. CloneCommand asks ProjectVm for a valid target project, stores it in the dialog
 * service's Result and closes the dialog.
 */
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Input;
using Melnotro.Common.Wpf.Extensions;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.Core;
using Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog
{
    public class CloneDialogViewModel : DialogViewModelBase
    {
        private readonly IMainDialogService dialogService;

        #region Constructors

        public CloneDialogViewModel(ClonedProjectDetailsViewModel projectVm, IMainDialogService dialogService)
        {
            ProjectVm = projectVm;
            // Both subscriptions feed the height handlers below, so DialogHeight and
            // DialogMinHeight follow whatever ProjectVm shows.
            ProjectVm.ExpandableContentVisibleChanged += ProjectVm_ExpandableContentVisibleChanged;
            ProjectVm.ParametersEditor.PropertyChanged += ParametersEditor_PropertyChanged;

            this.dialogService = dialogService;

            CloneCommand = new SimpleCommand(Clone);
        }

        #endregion

        #region Aprearence

        public ICommand CloneCommand { get; }

        public ClonedProjectDetailsViewModel ProjectVm { get; }

        private double dialogHeight = UiConstants.Defaults.DialogHeight;
        private double dialogMinHeight = UiConstants.Defaults.DialogMinHeight;
        /// <summary>
        /// Remembers the size reported when the content was last shown, so hiding it subtracts
        /// exactly what showing it added.
        /// </summary>
        private double expandableContentHeight;

        public double DialogHeight
        {
            get { return dialogHeight; }
            // The default height and the property name go to SetLengthForHeightWidth together with
            // the new value.
            set { SetLengthForHeightWidth(ref dialogHeight, value, UiConstants.Defaults.DialogHeight, "DialogHeight"); }
        }
        public double DialogMinHeight
        {
            get { return dialogMinHeight; }
            set { SetLengthForHeightWidth(ref dialogMinHeight, value, UiConstants.Defaults.DialogMinHeight, "DialogMinHeight"); }
        }

        public void Init(Project sourceProject)
        {
            ProjectVm.Init(sourceProject);
        }

        #endregion

        #region Execution

        /// <summary>
        /// The dialog closes only when TryGetValidTargetProject returns true, and otherwise stays
        /// open. A CommunicationException is shown in an error box, and any other exception reaches
        /// the caller.
        /// </summary>
        private void Clone()
        {
            try
            {
                ClonedManagedProject project;
                if (ProjectVm.TryGetValidTargetProject(out project))
                {
                    dialogService.Result = project;
                    dialogService.Close();
                }
            }
            catch (CommunicationException e)
            {
                MessageBox.ShowError(e.FlattenMessage(), "Error");
            }
        }
        #endregion

        #region Event handlers

        private void ProjectVm_ExpandableContentVisibleChanged(object sender, VisibleChangedEventArgs e)
        {
            // For example, content of height 120 with DialogHeight 500 and DialogMinHeight 400
            // gives 620 and 520, and hiding it brings back 500 and 400. Height grows before the
            // minimum and the minimum shrinks before the height, so the minimum never goes above
            // the height between the two assignments.
            if (e.IsVisible)
            {
                expandableContentHeight = e.ContentSize.Height;
                DialogHeight += expandableContentHeight;
                DialogMinHeight += expandableContentHeight;
            }
            else
            {
                DialogMinHeight -= expandableContentHeight;
                DialogHeight -= expandableContentHeight;
            }
        }

        private void ParametersEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only IsExpandParameters is handled, and every other property name is ignored.
                // The fixed ExpandedParameterEditorHeight is added or removed in the same order as
                // in the handler above.
                case "IsExpandParameters":
                    if (ProjectVm.ParametersEditor.IsExpandParameters)
                    {
                        DialogHeight += UiConstants.Defaults.ExpandedParameterEditorHeight;
                        DialogMinHeight += UiConstants.Defaults.ExpandedParameterEditorHeight;
                    }
                    else
                    {
                        DialogMinHeight -= UiConstants.Defaults.ExpandedParameterEditorHeight;
                        DialogHeight -= UiConstants.Defaults.ExpandedParameterEditorHeight;
                    }
                    break;
            }
        }
        #endregion
    }
}
