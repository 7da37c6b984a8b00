/*
 * Fills dependency containers with the migrator's server-side registrations. InitializeModule sets
 * up the module-level container. Initialize fills each child container after the engine's own
 * registrations have been added, which is the order ContainerManager follows. Most advanced
 * migration view models are registered as factories that take an ILibraryMigratorService, so each
 * instance built for a migrator gets child view models bound to that same migrator.
 */
using System;
using LibraryMigrator.Infrastructure.InversionOfControl;

namespace LibraryMigrator.Server
{
    public static class Bootstrapper
    {
        /// <summary>
        /// Registers the server module and the services shared at module level. The UI factory and
        /// the interaction service are registered again by Initialize in every child container.
        /// </summary>
        public static void InitializeModule(DependencyContainer moduleContainer)
        {
            moduleContainer
                .Register<RT_ClientServerInterface.IServerModule, LibraryMigratorServerModule>()
                .Register<Services.Interfaces.IUIFactory, UIFactory>(Lifetime.Container)
                .Register<Services.Interfaces.IInteractionService, Services.InteractionService>(Lifetime.Container)
                .Register<Services.Interfaces.ITaskDialog, Dialogs.TaskDialog>(Lifetime.Container)
                .Register<Services.Interfaces.IMessagePanelAdapter, Services.MessagePanelAdapter>(Lifetime.Container)
                .Register<Services.Interfaces.IMessageBox, Dialogs.MessageBox>(Lifetime.Container);
        }

        /// <summary>
        /// The factory lambdas below capture this container parameter, so their dependencies come
        /// from this container. They are resolved when a factory is invoked, not when it is
        /// registered, so a factory may resolve a Func that is registered further down the chain.
        /// </summary>
        public static void Initialize(DependencyContainer container)
        {
            container
                .Register<RT_ClientServerInterface.IDXPWorkSpace>(_ => DXP.GlobalVars.DXPWorkSpace)
                .Register<RT_ClientServerInterface.IDXPMessagesManager>(c => c.Resolve<RT_ClientServerInterface.IDXPWorkSpace>().DM_MessagesManager())
                .Register<Services.Interfaces.IUIFactory, UIFactory>(Lifetime.Container)
                .Register<Services.Interfaces.IInteractionService, Services.InteractionService>(Lifetime.Container)
                .Register<Services.Interfaces.IMigrationSettings, Services.MigrationSettings>(Lifetime.Container)
                .Register<Services.Interfaces.IModuleCommandSender, Services.ModuleCommandSender>(Lifetime.Container)
                .Register<Services.Interfaces.ISimpleMigrationDialog, Dialogs.SimpleMigrationDialog>()
                .Register<ViewModels.MigrationProgressViewModel>()
                .Register<ViewModels.MigrationReportViewModel>()
                .Register<Services.Interfaces.IMigrationProgressDialog, Dialogs.MigrationProgressDialog>()
                .Register<Services.Interfaces.IMigrationProgressDialogRunner, Services.MigrationProgressDialogRunner>()
                .Register<Services.Interfaces.IMigrationReportDialog, Dialogs.MigrationReportDialog>()
                .Register<Services.Interfaces.IMigrationLogReporter, Services.MigrationLogReporter>()
                .Register<Services.Interfaces.IMigrationLogFormatter, Services.MigrationLogHtmlFormatter>()
                .Register<LibraryMigratorServerEditForm>()
                .Register<LibraryMigratorServerDocument>()
                .Register<ViewModels.Interfaces.Views.ISimpleMigrationView, Views.SimpleMigrationView>()
                .Register<ViewModels.SimpleMigration.SimpleMigrationViewModel>()
                .Register<ViewModels.AdvancedMigration.AdvancedMigrationViewModel>()
                .Register<ViewModels.Interfaces.Views.IAdvancedMigrationView, Views.AdvancedMigrationView>()
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.IMigrationStage_AnalyzeViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Sources.AnalyzeSourceLibrariesViewModel(migrator))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.IMigrationStage_BrowseViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Sources.BrowseSourceLibrariesViewModel(
                        migrator,
                        container.Resolve<Func<ViewModels.AdvancedMigration.Sources.ILibrarySplittingDialogViewModel>>(),
                        container.Resolve<Func<ViewModels.Interfaces.Views.ILibrarySplittingDialogView>>()))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.IMigrationPreviewViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Preview.MigrationPreviewViewModel(
                        container.Resolve<Contracts.Interfaces.IMigrationDirectoryService>(),
                        container.Resolve<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IComponentTypeBrowserViewModel>>()(migrator),
                        container.Resolve<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IFolderStructureBrowserViewModel>>()(migrator),
                        container.Resolve<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IEntityBrowserViewModel>>()(migrator)))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IComponentTypeBrowserViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Preview.Hierarchy.ComponentTypeBrowserViewModel(migrator))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IFolderStructureBrowserViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Preview.Hierarchy.FolderStructureBrowserViewModel(migrator))
                .RegisterInstance<Func<Engine.ServerComponent, ViewModels.AdvancedMigration.Preview.Entities.ComponentViewModel>>(
                    component => new ViewModels.AdvancedMigration.Preview.Entities.ComponentViewModel(component, container.Resolve<Engine.Interfaces.IServerDataProvider>()))
                .RegisterInstance<Func<Engine.ModelManager.Types.LibraryModel, ViewModels.AdvancedMigration.Preview.Entities.LibraryModelViewModel>>(
                    model => new ViewModels.AdvancedMigration.Preview.Entities.LibraryModelViewModel(model, container.Resolve<Services.Interfaces.IMigrationSettings>()))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.IEntityBrowserViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Preview.Entities.EntityBrowserViewModel(
                        migrator,
                        container.Resolve<Contracts.Interfaces.IMigrationDirectoryService>(),
                        container.Resolve<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.Entities.IEntityDetailsViewModel>>()(migrator),
                        container.Resolve<ViewModels.AdvancedMigration.Preview.Entities.Columns.ColumnViewModelFactory>(),
                        container.Resolve<Func<Engine.ModelManager.Types.LibraryModel, ViewModels.AdvancedMigration.Preview.Entities.LibraryModelViewModel>>(),
                        container.Resolve<Func<Engine.ServerComponent, ViewModels.AdvancedMigration.Preview.Entities.ComponentViewModel>>()))
                .RegisterInstance<Func<Engine.Interfaces.ILibraryMigratorService, ViewModels.AdvancedMigration.Preview.Entities.IEntityDetailsViewModel>>(
                    migrator => new ViewModels.AdvancedMigration.Preview.Entities.Details.EntityDetailsViewModel(migrator))
                .Register<ViewModels.AdvancedMigration.Common.AvailableComponentTypesProvider>()
                .Register<ViewModels.AdvancedMigration.Sources.ILibrarySplittingDialogViewModel, ViewModels.AdvancedMigration.Sources.LibrarySplittingDialog.LibrarySplittingDialogViewModel>()
                .Register<ViewModels.Interfaces.Views.ILibrarySplittingDialogView, Views.AdvancedMigrationTemplates.LibrarySplittingDialogView>()
                .Register<ViewModels.AdvancedMigration.Preview.Entities.Columns.ColumnSettingsManager>(Lifetime.Container)
                .Register<ViewModels.AdvancedMigration.Preview.Entities.Columns.ColumnViewModelFactory>(Lifetime.Container);
        }
    }
}
