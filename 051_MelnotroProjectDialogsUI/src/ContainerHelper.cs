/*
 * Fills an Autofac ContainerBuilder for the project dialogs. RegisterShareProject covers the share
 * dialog only. Register covers the open, create, make-available-on-server and clone dialogs plus
 * several confirmation dialogs. Both register the same core services (message box, main dialog,
 * preferences, UI settings, license feature state) as single instances. Types registered without a
 * lifetime call use Autofac's default, which creates a new instance on every resolve. The isChoose
 * flag decides which implementations back the selection-manager and dialog-command interfaces.
 */
using System.Windows;
using Autofac;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.Services;
using Melnotro.ProjectDialogs.UI.Services.CreateDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;
using Melnotro.ProjectDialogs.UI.ViewModels.MakeAvailableOnServerDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters;
using Melnotro.ProjectDialogs.UI.ViewModels.ProjectExternalFilesDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.DuplicatedProjectFilesDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog;
using Melnotro.ProjectDialogs.X2;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane;
using Melnotro.ProjectDialogs.UI.ViewModels.ServerConnectionDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using ChooseDialogImpl = Melnotro.ProjectDialogs.UI.ViewModels.ChooseDialog;
using ShareDialogImpl = Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog;

namespace Melnotro.ProjectDialogs.UI
{
    public static class ContainerHelper
    {

        /// <summary>
        /// Registers just what the share dialog needs, including the AdvancedSharingSettingsDialog
        /// window and its view model.
        /// </summary>
        public static void RegisterShareProject(ContainerBuilder containerBuilder)
        {
            // SingleInstance gives one instance per built container, shared by every component
            // that depends on the service.
            containerBuilder.RegisterType<MessageBoxService>()
                .As<IMessageBoxService>()
                .SingleInstance();

            // Exposed both as the interface and as the concrete type from one registration, so
            // resolving either returns the same single instance.
            containerBuilder.RegisterType<MainDialogService>()
                .As<IMainDialogService>()
                .AsSelf()
                .SingleInstance();

            containerBuilder.RegisterType<DialogPreferenceService>()
                .As<IPreferenceService>()
                .SingleInstance();

            containerBuilder.RegisterType<UISettingsManager>()
                .As<IUISettingsManager>()
                .SingleInstance();

            // load feature state
            containerBuilder.RegisterType<LicenseFeatureStateProvider>()
                .As<ILicenseFeatureStateProvider>()
                .SingleInstance();

            // A new view model per resolve; ShareDialogRunner resolves it with a "model" named
            // parameter that Autofac matches to the constructor parameter by name.
            containerBuilder.RegisterType<ShareDialogImpl.ShareDialogViewModel>();

            containerBuilder.RegisterType<ShareManagerProvider>()
                .As<IShareManagerProvider>()
                .SingleInstance();

            // One navigation pane per container, so every share view model that takes it sees the
            // same pane state.
            containerBuilder.RegisterType<ShareNavigationPaneViewModel>()
                .SingleInstance();

            // Per-resolve item view models: each resolve creates a fresh object.
            containerBuilder.RegisterType<ShareProjectViewModel>();
            containerBuilder.RegisterType<ShareSharedWithMeProjectViewModel>();
            containerBuilder.RegisterType<ShareSnapshotViewModel>();

            containerBuilder.RegisterType<ViewModels.ShareDialog.AdvancedSharingSettingsViewModel>();
            // Registering the window lets it be resolved with ILifetimeScope injected; its
            // constructor then resolves the view model registered above, passing itself as
            // "dialog".
            containerBuilder.RegisterType<AdvancedSharingSettingsDialog>();
        }

        /// <summary>
        /// isChoose defaults to false, which registers the open dialog's own selection manager and
        /// commands; true swaps in the ChooseDialog implementations of the same interfaces.
        /// </summary>
        public static void Register(ContainerBuilder containerBuilder, bool isChoose = false)
        {
            containerBuilder.RegisterType<MessageBoxService>()
                .As<IMessageBoxService>()
                .SingleInstance();

            containerBuilder.RegisterType<MainDialogService>()
                .As<IMainDialogService>()
                .AsSelf()
                .SingleInstance();

            containerBuilder.RegisterType<UISettingsManager>()
                .As<IUISettingsManager>()
                .SingleInstance();

            containerBuilder.RegisterType<DialogPreferenceService>()
                .As<IPreferenceService>()
                .SingleInstance();

            containerBuilder.RegisterType<LicenseFeatureStateProvider>()
                .As<ILicenseFeatureStateProvider>()
                .SingleInstance();

            // These dialog view models are single instances, so any state they hold lasts as long
            // as the container rather than one showing of a dialog.
            containerBuilder.RegisterType<Melnotro365ViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ServersViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ServerConnectionDialogViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ConfirmSaveDocumentsDialogViewModel>()
                .SingleInstance();
            containerBuilder.RegisterType<ProjectExternalFilesDialogViewModel>()
                 .SingleInstance();

            containerBuilder.RegisterType<DuplicatedProjectFilesDialogViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<VcsMigrationConfirmDialogViewModel>()
                .SingleInstance();

            #region Open dialog

            containerBuilder.RegisterType<OpenProjectDialogViewModel>()
                .SingleInstance();

            // Namespace-qualified because the create dialog has its own NavigationPaneViewModel,
            // registered further down; the bare name would be ambiguous.
            containerBuilder.RegisterType<ViewModels.OpenDialog.NavigationPaneViewModel>()
                .SingleInstance();

            // Pane and browse view models are per-resolve, so each request builds a new one
            // instead of reusing earlier state.
            containerBuilder.RegisterType<RecentProjectsViewModel>();
            containerBuilder.RegisterType<ManagedFolderBrowseViewModel>();
            containerBuilder.RegisterType<ManagedSearchViewModel>();
            containerBuilder.RegisterType<ManagedFlatBrowseViewModel>();
            containerBuilder.RegisterType<ManagedSearchOrBrowseViewModel>();
            containerBuilder.RegisterType<LocalProjectsViewModel>();
            containerBuilder.RegisterType<Melnotro365PaneViewModel>();
            containerBuilder.RegisterType<NexusServersPaneViewModel>();
            containerBuilder.RegisterType<SharedWithMePaneViewModel>();
            containerBuilder.RegisterType<SharedWithMeFlatBrowseViewModel>();

            // Info
            containerBuilder.RegisterType<InfoPaneViewModel>()
                .SingleInstance();

            // ContextMenu
            containerBuilder.RegisterType<ManagedProjectContextMenuViewModel>()
                .SingleInstance();
            // Factories and the working-copy checker are shared single instances for all view
            // models that build projects or folders.
            containerBuilder.RegisterType<ProjectViewModelFactory>()
                .SingleInstance();
            containerBuilder.RegisterType<WorkingCopyChecker>()
                .As<IWorkingCopyChecker>()
                .SingleInstance();
            containerBuilder.RegisterType<SharedProjectViewModelFactory>()
                .SingleInstance();
            containerBuilder.RegisterType<LocalFolderViewModelFactory>()
                .SingleInstance();

            // ProjectParametersViewModels
            containerBuilder.RegisterType<ProjectParametersCategorizer>()
                .SingleInstance();
            containerBuilder.RegisterType<ProjectParametersUiSettings>()
                .SingleInstance();
            // Per-resolve, unlike the categorizer and settings around it, so each request gets its
            // own parameter group object.
            containerBuilder.RegisterType<GroupedParameterViewModel>();
            containerBuilder.RegisterType<FilesParametersFactory>()
                .SingleInstance();
            // Because isChoose is a bool, exactly one of these two branches runs. That means
            // ISelectedItemManagerViewModel and IDialogCommands are each registered exactly once
            // by this method.
            if (isChoose == false)
            {
                containerBuilder.RegisterType<SelectedItemManagerViewModel>()
               .As<ISelectedItemManagerViewModel>()
               .SingleInstance();

                containerBuilder.RegisterType<DialogCommands>()
                    .As<IDialogCommands>()
                    .SingleInstance();
            }
            if (isChoose == true)
            {
                // ChooseDialogImpl is an alias for the ChooseDialog namespace; its types fill the
                // same interfaces as the open-dialog versions above.
                containerBuilder.RegisterType<ChooseDialogImpl.SelectedItemManagerViewModel>()
              .As<ISelectedItemManagerViewModel>()
              .SingleInstance();

                containerBuilder.RegisterType<ChooseDialogImpl.DialogCommands>()
              .As<IDialogCommands>()
              .SingleInstance();
            }
            #endregion

            #region Create dialog

            // The create-dialog view models and CreateProjectModel are single instances, so every
            // create-dialog view model that takes CreateProjectModel works on the same object.
            containerBuilder.RegisterType<CreateProjectDialogViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ViewModels.CreateDialog.NavigationPaneViewModel>()
              .SingleInstance();

            containerBuilder.RegisterType<CreateProjectCategoryCloudViewModel>()
              .SingleInstance();

            containerBuilder.RegisterType<CreateProjectCategoryVcsViewModel>()
              .SingleInstance();

            containerBuilder.RegisterType<CreateProjectCategoryLocalViewModel>()
              .SingleInstance();

            containerBuilder.RegisterType<CreateProjectCategoryMelnotro365ViewModel>()
              .SingleInstance();

            containerBuilder.RegisterType<ProjectDetailsViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ProjectDetailsVcsViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ProjectDetailsCloudViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<CreateProjectModel>()
                .SingleInstance();

            containerBuilder.RegisterType<ParameterEditorViewModel>()
                .SingleInstance();

            containerBuilder.RegisterType<DefaultProjectAclViewModel>()
                .SingleInstance();

              containerBuilder.RegisterType<CreateProjectCategoryNexusServersViewModel>()
                .SingleInstance();

            // Per-resolve, so each consumer gets its own sharing view model.
            containerBuilder.RegisterType<ProjectSharingViewModel>();
            #endregion

            #region Make available on server
            containerBuilder.RegisterType<MakeAvailableOnServerDialogViewModel>()
                .SingleInstance();
            #endregion

            #region Clone
            containerBuilder.RegisterType<CloneDialogViewModel>()
                .SingleInstance();
            // Per-resolve details view model, while TargetProjectBuilder is one shared instance.
            containerBuilder.RegisterType<ClonedProjectDetailsViewModel>();
            containerBuilder.RegisterType<TargetProjectBuilder>()
                .SingleInstance();
            #endregion
        }
    }
}
