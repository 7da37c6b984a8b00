/*
 * Registers a system handler and a portal handler with the host client when constructed, and turns
 * a few notification codes into events. Portal login and logout raise PortalConnectionChanged. A
 * vault connection update or clear raises ServerConnectionChanged and then
 * NotificationServiceConnectionChanged. The handlers stay registered until Dispose disposes them.
 */
using System;
using System.Collections.Generic;
using DXP;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Services;
using RT_ClientServerInterface;

namespace Melnotro.Comments.ServerModule.Services
{
  /// <summary>
  /// Turns the host's portal and server notifications into connection events: portal login and
  /// logout, and the vault connection being updated or cleared. The server's notification channel
  /// goes with the server connection.
  /// </summary>
  public class CommentAppService : ICommentAppService, IDisposable
  {
    /// <summary>
    /// Handlers from RegisterNotificationHandlerForServer are kept in the order they are added, and
    /// the same handler added twice is stored twice.
    /// </summary>
    private readonly List<Func<string, bool>> serverNotificationHandlers = new List<Func<string, bool>>();
    private readonly SystemNotificationHandler systemHandler;
    private readonly MelnotroPortalNotificationHandler portalHandler;

    public CommentAppService()
    {
      // Both handler objects are kept in fields so that Dispose releases the same instances the
      // client was given.
      systemHandler = new SystemNotificationHandler(SystemNotificationHandler);
      GlobalVars.Client.RegisterNotificationHandler(systemHandler);
      portalHandler = new MelnotroPortalNotificationHandler(PortalNotificationHandler);
      GlobalVars.Client.RegisterNotificationHandler(portalHandler);
    }

    public event EventHandler<ConnectionChangedArgs> PortalConnectionChanged;

    public event EventHandler<ConnectionChangedArgs> ServerConnectionChanged;

    public event EventHandler<ConnectionChangedArgs> NotificationServiceConnectionChanged;

    public event EventHandler WorkspacesLoaded;

    /// <summary>
    /// Keeps the handler for messages of the server's notification channel.
    /// </summary>
    public void RegisterNotificationHandlerForServer(Func<string, bool> messageHandler)
    {
      serverNotificationHandlers.Add(messageHandler);
    }

    public void Dispose()
    {
      systemHandler.Dispose();
      portalHandler.Dispose();
    }

    private void PortalNotificationHandler(IMelnotroPortalNotification notification)
    {
      // Codes other than portal login and logout are ignored.
      switch (notification.GetCode())
      {
        case IMelnotroPortalNotification.EV_PORTAL_LOGIN:
          PortalConnectionChanged?.Invoke(this, new ConnectionChangedArgs(true));
          break;
        case IMelnotroPortalNotification.EV_PORTAL_LOGOUT:
          PortalConnectionChanged?.Invoke(this, new ConnectionChangedArgs(false));
          break;
      }
    }

    private void SystemNotificationHandler(ISystemNotification notification)
    {
      // The enum value is cast to int to compare it with the notification's code, and every code
      // except vault update and clear is ignored.
      switch (notification.GetCode())
      {
        case (int)eNotificationCode.eNotify_vlt_UpdateConnection:
          RaiseServerConnectionChanged(true);
          break;
        case (int)eNotificationCode.eNotify_vlt_ClearConnection:
          RaiseServerConnectionChanged(false);
          break;
      }
    }

    private void RaiseServerConnectionChanged(bool isConnected)
    {
      ServerConnectionChanged?.Invoke(this, new ConnectionChangedArgs(isConnected));

      // The channel counts as connected only when the server is connected and the notification
      // service reports itself connected. A missing server manager or service counts as
      // disconnected. Example: an update while GetConnected is false raises true for the server,
      // then false for the channel.
      var notificationService = Edms.GetDxpServerManager()?.GetNotificationService();
      NotificationServiceConnectionChanged?.Invoke(this, new ConnectionChangedArgs(isConnected && (notificationService?.GetConnected() ?? false)));
    }
  }
}
