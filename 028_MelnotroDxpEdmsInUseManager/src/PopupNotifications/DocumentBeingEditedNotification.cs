/*
 * Popup notifications tell the local user that a remote user is working on a document. The
 * interface exposes the remote user and their action to listeners. The being-edited notification
 * puts the user's full name into its title and offers two commands. Ignore only closes the popup.
 * The default command silently reverts local edits to the document, raises ChangesReverted, closes
 * the popup and records the choice for analytics.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf.WindowPlacement;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Dxp.Edms.InUseManager.Services;
using Melnotro.Dxp.Edms.PopupNotifications;

namespace Melnotro.Dxp.Edms.InUseManager.PopupNotifications
{
    public interface IDocumentPopupNotification
    {
        RemoteUserInfo RemoteUserInfo { get; }
        RemoteUserAction RemoteAction { get; }
    }

    public class DocumentBeingEditedNotification : PopupNotification, IDocumentPopupNotification
    {
        /// <summary>
        /// A kind label used only to tag the analytics events of both commands.
        /// </summary>
        private readonly string documentKind;

        public DocumentBeingEditedNotification(RemoteUserInfo remoteUserInfo, RemoteUserAction remoteAction,
                                               string documentKind, string documentPath,
                                               Func<Rect> dockingElementRectangleFunc,
                                               PopupNotificationPlacement placement)
            : base(dockingElementRectangleFunc, placement)
        {
            this.documentKind = documentKind;
            RemoteUserInfo = remoteUserInfo;
            RemoteAction = remoteAction;
            Title = string.Format(LocalizedStrings.PopupNotification_DocumentBeingEdited_Title, remoteUserInfo.FullName);
            Message = LocalizedStrings.PopupNotification_DocumentBeingEdited_Message;
            Height = 150;

            Commands = new List<PopupNotificationCommand>
            {
                new PopupNotificationCommand(IgnoreConflictExecute) { Header = LocalizedStrings.DocumentInUse_IgnoreLock },
                new PopupNotificationCommand(RevertMyEditsExecute)
                {
                    Header = LocalizedStrings.DocumentInUse_RevertMyEdits,
                    IsDefault = true
                }
            };
            DocumentPath = documentPath;
        }

        public string DocumentPath { get; }

        public RemoteUserInfo RemoteUserInfo { get; }

        public RemoteUserAction RemoteAction { get; }

        private void IgnoreConflictExecute()
        {
            CloseCommand.Execute(null);
            // The analytics key is "Ignored." followed by documentKind; revert uses "Reverted." in
            // the same way.
            AnalyticsHelper.Track($"Ignored.{documentKind}");
        }

        private void RevertMyEditsExecute()
        {
            var helper = new DxpHelper();
            helper.RevertChangesInDocument(DocumentPath, silentMode: true);
            // ChangesReverted is raised after the revert but before the popup closes. The
            // null-conditional skips it when nobody subscribed.
            ChangesReverted?.Invoke();
            CloseCommand?.Execute(null);
            AnalyticsHelper.Track($"Reverted.{documentKind}");
        }

        public event Action ChangesReverted;
    }
}
