/*
 * Server module for the "VariantManager" document kind. It registers the command that opens a
 * project's variant document, creates those documents with their own Autofac containers, and
 * reacts to host notifications. An open request reuses an already open document whose file name
 * matches the project's derived name; otherwise it creates one. Notifications drive three flows:
 * first and later activations of a variant document, a project rename that renames its variant
 * documents, and a project close that closes them and removes them from the project.
 */
using Melnotro.VariantManager.DxpIntegration;
using Melnotro.VariantManager.Services;
using Melnotro.VariantManager.UI.Properties;
using DXP;
using RT_ClientServerInterface;
using RT_Workspace;
using IClient = RT_ClientServerInterface.IClient;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.VariantManager
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    internal class VariantManagerServerModule : ServerModule
    {
        protected override void InitializeCommands()
        {
            // The state callback controls whether the host shows the command as enabled; the
            // handler runs when the command is invoked.
            CommandLauncher.RegisterCommand("OpenVariantManagerDocument", OpenManagerDocumentCommand, OpenManagerDocumentCommandState);
        }
        private void OpenManagerDocumentCommandState(IServerDocumentView argcontext, StringBuilder argparameters,
            ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imagefile)
        {
            var workspace = Client?.GetDXPWorkspace() as IWorkspace;
            var project = workspace?.DM_FocusedProject();
            // Enabled only when a project is focused and it is not the free documents project.
            enabled = true;
            if (project == null || workspace.DM_FreeDocumentsProject() == project)
            {
                enabled = false;
            }
        }

        private void OpenManagerDocumentCommand(IServerDocumentView argcontext, StringBuilder argparameters)
        {
            var workspace = Client?.GetDXPWorkspace() as IWorkspace;
            // The project path comes from the "Project" parameter; without it the command does
            // nothing.
            var parameterList = new ParameterList(argparameters.ToString());
            var projectParameter = parameterList.GetParameter("Project");
            if (projectParameter == null)
            {
                return;
            }

            var project = workspace?.DM_GetProjectFromPath(projectParameter.Value);
            // Unknown paths and the free documents project get an error box instead of a document.
            if (project == null || workspace?.DM_FreeDocumentsProject() == project)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(Resources.System_FreeProjectErrorMessage, Resources.System_ErrorDialogTitle);
                return;
            }

            var projectFileName = project.DM_ProjectFileName();
            var managerFileName = VariantManagerServerDocument.GetVariantDocumentName(projectFileName);

            // Reuses an open document with the derived file name; otherwise creates one of kind
            // "VariantManager" for the project path.
            var manager = GetDocumentByFileName(managerFileName) ??
                          CreateDocumentShowOrHide("VariantManager",
                              projectParameter.Value, false);
            Client.ShowDocument(manager);
        }

        public IServerDocument GetDocumentByFileName(string pcbFileName)
        {
            // Linear scan that returns the first variant document whose file name matches,
            // ignoring case; other document types are skipped, and no match yields null.
            for (var i = 0; i < DocumentCount; i++)
            {
                if (!(GetDocuments(i) is VariantManagerServerDocument document)
                    || !string.Equals(document.GetFileName(), pcbFileName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                return document;
            }

            return null;
        }

        public VariantManagerServerModule(IClient client) : base("VariantManager")
        {
            try
            {
                Client = client;
                // Logger.Initialize reads GlobalVars.Client, not the client argument, so that
                // global must already be set. A failure is logged, which does nothing if the
                // logger never initialized, and is passed to the host's HandleException.
                Logger.Initialize();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                GlobalVars.Client.HandleException(ex.ToString());
            }
        }

        public IClient Client { get; }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            VariantManagerServerDocument document = null;
            switch (argKind)
            {
                case "VariantManager":
                    document = new VariantManagerServerDocument(this, argKind, argFileName);
                    break;
                default:
                    // Any other kind throws, with the kind appended to the resource message.
                    throw new InvalidOperationException(Resources.System_UnknownDocumentKindException + " " + argKind);
            }

            // The container is built from the providers the document supplies and attached before
            // Initialize runs; the document's file name is then added as a source document of its
            // project.
            var container = ContainerBuilderService.Build(document.GetServices());
            document.InitContainer(container);
            document.Initialize();
                
            document?.Project?.DM_AddSourceDocument(document.GetFileName());
            return document;
        }

        public override void ReceiveNotification(INotification notification)
        {
            // The base handler runs first; only document notifications carrying a server document
            // go further.
            base.ReceiveNotification(notification);

            if (!(notification is IDocumentNotification documentNotification))
            {
                return;
            }

            var kindOfLastChange = documentNotification.GetCode();
            var document = documentNotification.GetServerDocument();
            if (document == null)
            {
                return;
            }

            switch (kindOfLastChange)
            {
                case DocumentEventKind.DocumentActivatingEvent:
                    OnDocumentActivating(document);
                    break;
                case DocumentEventKind.DocumentNameChanging:
                    OnDocumentNameChanging(document);
                    break;
                case DocumentEventKind.ProjectClosed:
                    // Project close is handled only for documents of kind PCBPROJECT, compared
                    // without regard to case.
                    if (!string.Equals(document.GetKind(), "PCBPROJECT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }

                    OnProjectClosing(document);
                    break;
            }
        }

        private void OnProjectClosing(IServerDocument document)
        {
            // Finds the project from the closing document's path, falling back to the focused
            // project. It then closes each variant document bound to that project and removes its
            // file from the project's sources; an exception is logged and rethrown, which ends the
            // loop.
            var project = DxpHelper.GetProjectByFilePath(document.GetFileName())
                          ?? DxpHelper.GetCurrentProject();
            for (var i = 0; i < DocumentCount; i++)
            {
                if (!(GetDocuments(i) is VariantManagerServerDocument variantManagerSerDocument))
                {
                    continue;
                }

                if (variantManagerSerDocument.Project != project)
                {
                    continue;
                }

                try
                {
                    Client.CloseDocument(variantManagerSerDocument);
                    project?.DM_RemoveSourceDocument(variantManagerSerDocument.GetFileName());
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw;
                }
            }
        }

        private void OnDocumentNameChanging(IServerDocument document)
        {
            if (!string.Equals(document.GetKind(), "PCBPROJECT", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var project = DxpHelper.GetProjectByFilePath(document.GetFileName())
                          ?? DxpHelper.GetCurrentProject();
            for (var i = 0; i < DocumentCount; i++)
            {
                if (!(GetDocuments(i) is VariantManagerServerDocument variantManagerDocument)
                    || variantManagerDocument.Project != project)
                {
                    continue;
                }

                // The inner document's name must be updated first, because the server document's
                // file and display names are then read back from it.
                variantManagerDocument.Document.SetDocumentFileName(document.GetFileName());
                variantManagerDocument.SetFileName(variantManagerDocument.Document.DocumentFileName);
                variantManagerDocument.SetDisplayName(variantManagerDocument.Document.DocumentName);
            }
        }

        private void OnDocumentActivating(IServerDocument document)
        {
            if (!(document is VariantManagerServerDocument variantDocument))
            {
                return;
            }

            // The first activation only marks the flag and refreshes state; later activations warn
            // about outdated data only when synchronization is needed.
            if (!variantDocument.ActivatedAtLeastOnce)
            {
                variantDocument.ActivatedAtLeastOnce = true;
                variantDocument.UpdateState();
                return;
            }

            if (!variantDocument.IsSynchronizationNeeded())
            {
                return;
            }

            variantDocument.OutdatedDataNotify();
        }

        public override void DestroyDocumentImpl(IServerDocument argDocument)
        {
            // The document is disposed before the base class destroys it.
            if (argDocument is VariantManagerServerDocument variantDocument)
            {
                variantDocument.Dispose();
            }

            (argDocument as IDisposable)?.Dispose();

            base.DestroyDocumentImpl(argDocument);
        }
    }
}
