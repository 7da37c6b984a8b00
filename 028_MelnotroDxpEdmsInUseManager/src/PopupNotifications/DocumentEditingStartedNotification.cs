/*
 * A popup tells the local user that a remote user started editing, with that user's full name in
 * the title. It exposes the remote user and action through IDocumentPopupNotification and sets a
 * five-second fade timeout.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf.WindowPlacement;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Dxp.Edms.InUseManager.Services;
using Melnotro.Dxp.Edms.PopupNotifications;

namespace Melnotro.Dxp.Edms.InUseManager.PopupNotifications
{
    public class DocumentEditingStartedNotification : PopupNotification, IDocumentPopupNotification
    {
        public DocumentEditingStartedNotification(RemoteUserInfo remoteUserInfo, RemoteUserAction remoteAction,
                                  Func<Rect> dockingElementRectangleFunc, PopupNotificationPlacement placement)
            : base(dockingElementRectangleFunc, placement)
        {
            RemoteUserInfo = remoteUserInfo;
            RemoteAction = remoteAction;
            Title = string.Format(LocalizedStrings.PopupNotification_DocumentEditingStarted_Title, remoteUserInfo.FullName);
            Message = LocalizedStrings.PopupNotification_DocumentEditingStarted_Message;
            Height = 120;
            FadeTimeout = TimeSpan.FromSeconds(5);

            Commands = new List<PopupNotificationCommand>
            {
                new PopupNotificationCommand(() => CloseCommand.Execute(null))
                {
                    Header = LocalizedStrings.PopupNotification_GotIt,
                    IsDefault = true
                },
            };
        }

        public RemoteUserInfo RemoteUserInfo { get; }

        public RemoteUserAction RemoteAction { get; }
    }
}
