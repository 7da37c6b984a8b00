/*
 * Wraps a websocket-sharp client behind IClientWebSocket and passes its open, message, close and
 * connect-timeout events to a callback manager on the thread that built the wrapper. The
 * constructor sets up TLS, the proxy and the handshake cookies, and it wires the socket events.
 * Start begins an asynchronous connect and arms a one-shot timeout timer, which the open and error
 * events disarm. Once the socket is open, a repeating ping timer runs until close. A factory
 * creates wrappers and initializes the static Logger, and a COM-visible entry class hands out
 * factories.
 */
using RT_ClientServerInterface;
using System;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;
using System.Windows.Threading;
using WebSocketSharp;
using WebSocketSharp.Net;
using Melnotro.Sdk.DxpAppServer;
using System.Threading;

namespace Melnotro.ClientWebSocketWrapper
{
    public class ClientWebSocketWrapper : IClientWebSocket
    {
        private const string CConnectionIsNotOpen = "It is impossible to send data, because connection is not open.";

        /// <summary>
        /// Seconds the connection timer waits after Start before it reports a timeout.
        /// </summary>
        private const int DefaultConnectionTimeout = 15;

        /// <summary>
        /// Seconds between pings, used both as the first delay after open and as the repeat period.
        /// </summary>
        private const int PingPeriod = 180;

        private readonly WebSocket webSocket;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor; every call into the callback manager
        /// goes through it.
        /// </summary>
        private readonly Dispatcher dispatcher;
        private readonly Timer connectionTimer;
        private readonly Timer pingTimer;

        private bool fullDataProcess;

        /// <summary>
        /// May be null or replaced later through SetCallBackManager, so each event checks it again
        /// inside the dispatched action.
        /// </summary>
        private IClientWebSocketCallBackManager callBackManager;

        public ClientWebSocketWrapper(string argUri, string argSessionId, string argClientId, IClientWebSocketCallBackManager argCallBackManager)
        {
            dispatcher = Dispatcher.CurrentDispatcher;
            callBackManager = argCallBackManager;
            // Both timers start disabled, because an infinite due time and an infinite period mean
            // they fire only after Change arms them.
            connectionTimer = new Timer(HandleConnectionTimeout, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            pingTimer = new Timer(HandlePingTimer, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            webSocket = new WebSocket(argUri);
            if (webSocket.IsSecure)
            {
                // The OR adds TLS 1.1 and 1.2 to the protocols already enabled and keeps those
                // protocols.
                webSocket.SslConfiguration.EnabledSslProtocols |= SslProtocols.Tls11 | SslProtocols.Tls12;
            }

            // The proxy is looked up for this URI; when its mode is NoProxy, the socket connects
            // directly.
            var proxyInfo = ClientUtils.GetProxyInfo(new Uri(argUri));
            if (proxyInfo.Mode != WebProxyMode.NoProxy)
            {
                webSocket.SetProxy(proxyInfo.Address.ToString(), proxyInfo.User, proxyInfo.Password);
            }

            // Both values travel as cookies on the handshake request.
            webSocket.SetCookie(new Cookie("IDS_SessionId", argSessionId));
            webSocket.SetCookie(new Cookie("ClientID", argClientId));
            webSocket.OnOpen += (sender, e) =>
            {
                // Opening cancels the pending connect timeout before the keep-alive pings start.
                StopConnectionTimer();
                StartPingTimer();
                Synchronize(() =>
                {
                    Logger.Debug("OnConnected");
                    if (callBackManager != null)
                    {
                        callBackManager.HandleOnOpen();
                    }
                });
            };

            webSocket.OnMessage += (sender, e) =>
            {
                Synchronize(() =>
                {
                    if (e.IsText)
                    {
                        Logger.Debug("OnMessage: " + e.Data);
                        if (callBackManager != null)
                        {
                            callBackManager.HandleOnRead(e.Data);
                        }
                    }
                    else if (e.IsBinary)
                    {
                        // Binary frames are decoded as UTF-8 so the manager always receives a
                        // string; frames that are neither text nor binary are dropped.
                        var data = Encoding.UTF8.GetString(e.RawData);
                        Logger.Debug("OnMessage: " + data);
                        if (callBackManager != null)
                        {
                            callBackManager.HandleOnRead(data);
                        }
                    }
                });
            };

            webSocket.OnError += (sender, e) =>
            {
                // An error stops the connect timeout and is logged, but the manager gets no
                // callback from this handler.
                StopConnectionTimer();
                Synchronize(() =>
                {
                    Logger.Fatal(e.Message);
                });
            };

            webSocket.OnClose += (sender, e) =>
            {
                // Pings stop here; the connect timer is not touched on close.
                StopPingTimer();
                Synchronize(() =>
                {
                    Logger.Debug($"OnDisconnected (Status:'{e.Code.ToString()}';StatusDescription:'{e.Reason}';Terminated:'{e.WasClean}'");
                    if (callBackManager != null)
                    {
                        callBackManager.HandleOnClose((int)e.Code, e.Reason, e.WasClean);
                    }
                });
            };

            // The session id is masked in the log, while the URI and client id are written as
            // given.
            Logger.Debug("ClientWebSocketProvider created (uri:'" + argUri + "';sessionId:'***'; clientId:'" + argClientId + "')");

            return;
        }

        public bool GetCanReceiveOrSend()
        {
            // True only while the handshake has completed and no close has begun.
            return webSocket != null && webSocket.ReadyState == WebSocketState.Open;
        }

        public bool GetFullDataProcess()
        {
            return fullDataProcess;
        }

        public void SetFullDataProcess(bool argValue)
        {
            this.fullDataProcess = argValue;
        }

        public void SetCallBackManager(IClientWebSocketCallBackManager argCallBackManager)
        {
            this.callBackManager = argCallBackManager;
        }

        public void Start()
        {
            Logger.Debug("ConnectAsync");
            try
            {
                // ConnectAsync returns before the handshake finishes, and the timer is armed after
                // it, so a throwing call reports no timeout.
                webSocket.ConnectAsync();
                StartConnectionTimer();
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "ConnectAsync call caused an exception");
            }

            return;
        }

        public void Close(int argCloseCode, string argCloseReason)
        {
            // Codes that CloseStatusCode does not define fall back to Normal: 1001 maps to Away,
            // while 4000 becomes Normal.
            var closeCode = Enum.IsDefined(typeof(CloseStatusCode), (ushort)argCloseCode) ? (CloseStatusCode)(ushort)argCloseCode : CloseStatusCode.Normal;
            Logger.Debug("Close called (CloseCode:'" + argCloseCode.ToString() + "'; CloseReason:'" + argCloseReason + "')");
            try
            {
                webSocket.CloseAsync(closeCode, argCloseReason);
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "CloseAsync call caused an exception");
            }
        }

        public void Send(string argMessage)
        {
            // Callers get an exception when the socket is not open, unlike send failures, which
            // are only logged.
            if (webSocket != null && webSocket.ReadyState != WebSocketState.Open)
            {
                Logger.Debug(CConnectionIsNotOpen);
                throw new Exception(CConnectionIsNotOpen);
            }
            try
            {
                // The completion flag is ignored, and only exceptions thrown synchronously by
                // SendAsync are caught and logged.
                webSocket.SendAsync(argMessage, isComplete => { });
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "SendAsync call caused an exception");
            }

            return;
        }

        public void SendMessage(string message)
        {
            Send(message);
        }

        private void Synchronize(Action action)
        {
            // Invoke blocks the socket or timer thread until the dispatcher thread has run the
            // action, so manager callbacks arrive one at a time on that thread.
            dispatcher.Invoke(action);
        }

        /// <summary>
        /// Runs on a thread-pool thread when the one-shot timer expires; it only notifies the
        /// manager and leaves the socket as it is.
        /// </summary>
        private void HandleConnectionTimeout(object state)
        {
            Synchronize(() =>
            {
                Logger.Debug("OnTimeout");
                if (callBackManager != null)
                {
                    callBackManager.HandleOnTimeout();
                }
            });
        }

        private void StartConnectionTimer()
        {
            connectionTimer.Change(TimeSpan.FromSeconds(DefaultConnectionTimeout), Timeout.InfiniteTimeSpan);
        }

        private void StopConnectionTimer()
        {
            connectionTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Runs on a thread-pool thread outside the dispatcher, since it never touches the manager;
        /// a failed ping or an exception is only logged.
        /// </summary>
        private void HandlePingTimer(object state)
        {
            try
            {
                if (!webSocket.Ping())
                {
                    Logger.Fatal("Ping failed");
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Ping call caused an exception");
            }
        }

        private void StartPingTimer()
        {
            pingTimer.Change(TimeSpan.FromSeconds(PingPeriod), TimeSpan.FromSeconds(PingPeriod));
        }

        private void StopPingTimer()
        {
            pingTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }
    }

    public class ClientWebSocketFactory : IClientWebSocketFactory
    {
        /// <summary>
        /// Each call initializes the static Logger again, so the newest client's logger and thread
        /// id replace earlier ones.
        /// </summary>
        public IClientWebSocket GetNewClientWebSocketProvider(IClient argClient, string arguri, string argSessionID, string argclientId, IClientWebSocketCallBackManager argcallBackManager)
        {
            Logger.Initialize(argClient);
            return new ClientWebSocketWrapper(arguri, argSessionID, argclientId, argcallBackManager);
        }
    }

    /// <summary>
    /// Exposed to COM without a generated class interface; GetFactory returns a new factory as a
    /// plain object on each call.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Entry
    {
        public object GetFactory()
        {
            return new ClientWebSocketFactory();
        }
    }
}
