/*
 * Receives typed notifications from the DXP client and fans them out to the injected services.
 * Every notification goes to the view representation service first. Notifications of the document
 * type are then unpacked to their server document and routed by notification code to the content
 * management, project parameters and view representation services. The class also turns on
 * WinForms visual styles at initialization and shows exception messages in a WPF message box.
 */
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using RT_ClientServerInterface;
using DXP;
using Melnotro.Edp.Classes.Utils;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs; // Conflict with Melnotro.Controls via WindowsAPI
using MessageBox = System.Windows.MessageBox;
using Src = System.Windows.Forms;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
    /// Provides an implementation for UI-related interaction.
    /// </summary>
    internal class UiService : IUiService
    {
        /// <summary>
        /// Only notifications whose type equals this string go on to ProcessDocumentNotification.
        /// </summary>
        private const string DocumentNotificationType = "melnotro.dxp.document";

        /// <summary>
        /// These codes are compared with GetNotificationCode in ProcessDocumentNotification. Codes
        /// not listed here are ignored.
        /// </summary>
        private const int DocumentOpenCode = 1;
        private const int DocumentClosingCode = 2;
        private const int DocumentFocusCode = 9;
        private const int DocumentReloadCode = 15;
        private const int DocumentSaveAsCode = 21;
        private const int DocumentProjectChangedCode = 40;
        private const int DocumentProjectCompiledCode = 55;

        private readonly IContentManagementService contentManagementService;
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly IHostingInteractionService hostingInteractionService;
        private readonly IProjectParametersService projectParametersService;

        /// <summary>
        /// The four services are stored as given and used only inside notification routing.
        /// </summary>
        public UiService(
            IContentManagementService contentManagementService,
            IViewRepresentationService viewRepresentationService,
            IHostingInteractionService hostingInteractionService,
            IProjectParametersService projectParametersService)
        {
            this.contentManagementService = contentManagementService;
            this.viewRepresentationService = viewRepresentationService;
            this.hostingInteractionService = hostingInteractionService;
            this.projectParametersService = projectParametersService;
        }

        /// <inheritdoc/>
        public void PropagateDxpNotification(ITypedNotification notification)
        {
            // The view representation service receives every notification, including ones that are
            // not document notifications, before any document-specific routing.
            this.viewRepresentationService.PropagateDxpNotification(notification);
            if (notification.GetNotificationType() == DocumentNotificationType)
            {
                this.ProcessDocumentNotification(notification);
            }
        }

        private void ProcessDocumentNotification(ITypedNotification notification)
        {
            // A notification of the document type that does not implement IDocumentNotification,
            // or that carries no server document, is dropped without reaching any service.
            int code = notification.GetNotificationCode();
            if (notification is not IDocumentNotification dnotification)
            {
                return;
            }

            IServerDocument serverDocument = dnotification.GetServerDocument();
            if (serverDocument is null)
            {
                return;
            }

            using ComObjectReleaser releaser = new ComObjectReleaser(serverDocument, notification);
            // The releaser declared just above is disposed after the switch, so every handler sees
            // the document while it is still held. For example, code 9 (focus) refreshes the
            // project parameters and variant, then the view's project state.
            switch (code)
            {
                case DocumentOpenCode:
                    this.contentManagementService.OnDocumentOpening(serverDocument);
                    break;
                case DocumentClosingCode:
                    this.contentManagementService.OnClosingDocument(serverDocument);
                    this.viewRepresentationService.OnClosingDocument(serverDocument);
                    break;
                case DocumentFocusCode:
                    this.projectParametersService.OnDocumentProjectChanged(serverDocument);
                    this.projectParametersService.OnDocumentVariantChanged(serverDocument);
                    this.viewRepresentationService.OnDocumentProjectChanged(serverDocument);
                    break;
                case DocumentReloadCode:
                    // GetActiveDocumentsByFocusedProject is lazy, so the workspace is queried only
                    // as this loop runs. Each shown document of the focused project is
                    // re-announced as opening before the three parameter refreshes for the
                    // reloaded document.
                    IEnumerable<IServerDocument> activeDocuments = this.hostingInteractionService.GetActiveDocumentsByFocusedProject();
                    if (activeDocuments != null)
                    {
                        foreach (IServerDocument document in activeDocuments)
                        {
                            this.contentManagementService.OnDocumentOpening(document);
                        }
                    }

                    this.projectParametersService.OnDocumentProjectChanged(serverDocument);
                    this.projectParametersService.OnManagedParametersChanged(serverDocument);
                    this.projectParametersService.OnDocumentVariantChanged(serverDocument);
                    break;
                case DocumentSaveAsCode:
                    this.viewRepresentationService.OnDocumentProjectChanged(serverDocument);
                    break;
                case DocumentProjectChangedCode:
                    this.contentManagementService.OnDocumentProjectChanged(serverDocument);
                    this.viewRepresentationService.OnDocumentProjectChanged(serverDocument);
                    break;
                // On code 55 the managed parameters are refreshed before the view is updated for
                // the project change.
                case DocumentProjectCompiledCode:
                    this.projectParametersService.OnManagedParametersChanged(serverDocument);
                    this.viewRepresentationService.OnDocumentProjectChanged(serverDocument);
                    break;
                default:
                    break;
            }
        }

        /// <inheritdoc/>
        public void Initialize()
        {
            // Enables WinForms visual styles for the application.
            Src.Application.EnableVisualStyles();
        }

        /// <inheritdoc/>
        public void ShowExceptionMessage(string message)
        {
            // Shows a modal error box with an OK button and the title "Exception".
            MessageBox.Show(message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
