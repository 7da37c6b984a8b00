/*
 * Creates and tracks the migrator's dependency containers: one module container built at
 * construction, plus child containers that carry the engine and server registrations. A container
 * opened for a dialog is handed to any document created while that dialog is open, and
 * EndUsingForDialog then does not dispose it.
 */
using System;
using System.Collections.Generic;
using LibraryMigrator.Infrastructure.InversionOfControl;
using LibraryMigrator.Server.Services.Interfaces;
using RT_ClientServerInterface;

namespace LibraryMigrator.Server
{
    internal class ContainerManager
    {
        private readonly Dictionary<IServerDocument, DependencyContainer> documentContainers = new Dictionary<IServerDocument, DependencyContainer>();

        private DependencyContainer dialogContainer;

        private bool isDialogContainerUsedInDocument;

        public ContainerManager()
        {
            ModuleContainer = CreateInitializedForModule();
        }

        public DependencyContainer ModuleContainer { get; }

        public DependencyContainer CreateForDocument()
        {
            // While a dialog container is open, documents share it instead of getting a fresh one.
            // The flag records that a document now uses it.
            if (dialogContainer != null)
            {
                isDialogContainerUsedInDocument = true;
                return dialogContainer;
            }

            return CreateInitialized();
        }

        public void RegisterDocumentContainer(IServerDocument document, DependencyContainer documentContainer)
        {
            // Dictionary.Add throws ArgumentException if the same document is registered twice.
            documentContainers.Add(document, documentContainer);
        }

        public void DisposeDocumentContainer(IServerDocument document)
        {
            if (!documentContainers.TryGetValue(document, out var documentContainer))
            {
                throw new ArgumentException(nameof(document));
            }

            documentContainer.Dispose();
            documentContainers.Remove(document);
        }

        public DependencyContainer BeginUsingForDialog()
        {
            dialogContainer = CreateInitialized();
            return dialogContainer;
        }

        public void EndUsingForDialog(CloseReason closeReason)
        {
            // The dialog container is disposed only when no document took it and the dialog was
            // cancelled. In every case the dialog state is reset for the next dialog.
            if (!isDialogContainerUsedInDocument && closeReason == CloseReason.Cancel)
            {
                dialogContainer.Dispose();
            }

            dialogContainer = null;
            isDialogContainerUsedInDocument = false;
        }

        private DependencyContainer CreateInitializedForModule()
        {
            var container = new DependencyContainer();
            Bootstrapper.InitializeModule(container);
            return container;
        }

        private DependencyContainer CreateInitialized()
        {
            var container = ModuleContainer.CreateChild();

            Engine.Bootstrapper.Initialize(container);
            Bootstrapper.Initialize(container);

            return container;
        }
    }
}
