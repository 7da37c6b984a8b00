/*
 * Registers the module's three commands and creates and destroys its documents. MigrateLibraryList
 * opens a new document and adds the library named in its parameters. ExportConfiguration and
 * ImportConfiguration forward to the active view, and their state callbacks enable them only when
 * that view is a migrator view that allows the action. Each new document is resolved from its own
 * container, initialised, and then registered against that container. DestroyDocumentImpl disposes
 * that container before the base teardown.
 */
using System.Text;
using DXP;
using LibraryMigrator.Contracts.Interfaces;
using RT_ClientServerInterface;

namespace LibraryMigrator.Server
{
    /// <summary>
    /// The migrator's server module: each document gets its own container from the container manager.
    /// </summary>
    internal class LibraryMigratorServerModule : ServerModule
    {
        public const string Name = "LibraryMigrator";

        private const string DocumentKind = "LibraryMigrator";

        private readonly ContainerManager containerManager;

        public LibraryMigratorServerModule(ContainerManager containerManager)
            : base(Name)
        {
            this.containerManager = containerManager;
        }

        protected override void InitializeCommands()
        {
            CommandLauncher.RegisterCommand("MigrateLibraryList", MigrateLibraryList, null);
            // When the view is not a migrator view, the cast yields null and the command does
            // nothing.
            CommandLauncher.RegisterCommand("ExportConfiguration", (view, parameters) => (view as ILibraryMigratorServerDocumentView)?.ExportConfiguration(), ExportConfigurationState);
            CommandLauncher.RegisterCommand("ImportConfiguration", (view, parameters) => (view as ILibraryMigratorServerDocumentView)?.ImportConfiguration(), ImportConfigurationState);
        }

        /// <summary>
        /// Opens a migrator document with the library named by LibraryPath.
        /// </summary>
        private void MigrateLibraryList(IServerDocumentView view, StringBuilder parameters)
        {
            var libraryPath = string.Empty;
            // libraryPath starts empty and is filled by ref. If it is still empty afterwards, the
            // document opens with no library added.
            DXP.Utils.GetParamterValue(parameters.ToString(), "LibraryPath", ref libraryPath);

            // The hard cast throws InvalidCastException if the created document is of another
            // type.
            var document = (LibraryMigratorServerDocument)CreateDocument(DocumentKind, string.Empty);
            if (!string.IsNullOrEmpty(libraryPath))
            {
                document.AddLibraries(new[] { libraryPath });
            }
        }

        private static void ExportConfigurationState(IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            // A view of another type, or null, disables the command through the ?? false fallback.
            // The checked and visible flags, the caption and the image are left untouched.
            enabled = (view as ILibraryMigratorServerDocumentView)?.CanExportConfiguration ?? false;
        }

        private static void ImportConfigurationState(IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile)
        {
            enabled = (view as ILibraryMigratorServerDocumentView)?.CanImportConfiguration ?? false;
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            var container = containerManager.CreateForDocument();
            var document = container.Resolve<LibraryMigratorServerDocument>(
                ("argServerModule", this), ("kind", argKind), ("fileName", argFileName));
            // Init runs before registration. If Init throws, the container is never registered for
            // this document.
            document.Init();
            containerManager.RegisterDocumentContainer(document, container);
            return document;
        }

        /// <summary>
        /// Disposing the document's container disposes the document.
        /// </summary>
        public override void DestroyDocumentImpl(IServerDocument argDocument)
        {
            containerManager.DisposeDocumentContainer(argDocument);
            base.DestroyDocumentImpl(argDocument);
        }
    }
}
