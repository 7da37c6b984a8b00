/*
 * Drives the client web socket wrapper against a WebSocketSharp server on the loopback address.
 * Recorder runs on the server side and pushes each open, message and close into a shared queue,
 * and Next takes one entry with a ten-second wait, so assertions follow the order the server saw
 * things.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Interop;
using Melnotro.ClientWebSocketWrapper;
using RT_ClientServerInterface;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

namespace Workspace.Tests
{
    // The wrapper hands its callbacks to the creating thread's dispatcher; Mono's dispatcher has no
    // Invoke(Action), so what the wrapper does is watched from the loopback server's side.
    public class ClientWebSocketWrapperTests
    {
        /// <summary>
        /// Static because the server creates Recorder instances itself and gives the test no handle
        /// to them.
        /// </summary>
        private static readonly BlockingCollection<string> ServerSaw = new BlockingCollection<string>();

        private sealed class Recorder : WebSocketBehavior
        {
            protected override void OnOpen() => ServerSaw.Add($"open {Context.CookieCollection["IDS_SessionId"]?.Value} {Context.CookieCollection["ClientID"]?.Value}");
            protected override void OnMessage(MessageEventArgs e) => ServerSaw.Add("message " + e.Data);
            protected override void OnClose(CloseEventArgs e) => ServerSaw.Add($"close {e.Code} {e.Reason}");
        }

        private static string Next()
        {
            Assert.True(ServerSaw.TryTake(out string next, TimeSpan.FromSeconds(10)), "the server saw nothing");
            return next;
        }

        private static IClientWebSocket Create(string uri)
        {
            var factory = (IClientWebSocketFactory)new Entry().GetFactory();
            // The session and client ids passed here come back to the server as the IDS_SessionId
            // and ClientID cookies.
            return factory.GetNewClientWebSocketProvider(HostObject.Create<IClient>(), uri, "session-1", "client-7", null);
        }

        [Fact]
        public void SendsThroughLoopbackServerWithCookiesAndClosesNormally()
        {
            var server = new WebSocketServer("ws://127.0.0.1:47811");
            server.AddWebSocketService<Recorder>("/socket");
            server.Start();
            try
            {
                IClientWebSocket socket = Create("ws://127.0.0.1:47811/socket");
                // Assert.Throws matches the exact type, so Send before Start must throw a plain
                // Exception.
                Assert.Throws<Exception>(() => socket.Send("too early"));

                socket.Start();
                Assert.Equal("open session-1 client-7", Next());
                // The server sees the open before the client's state changes: wait for it.
                Assert.True(SpinWait.SpinUntil(socket.GetCanReceiveOrSend, TimeSpan.FromSeconds(10)));

                socket.Send("hello");
                Assert.Equal("message hello", Next());

                // A code outside the close codes is sent as a normal close.
                socket.Close(66536, "bye");
                Assert.Equal("close 1000 bye", Next());
            }
            finally
            {
                // Stopping in finally frees the fixed port even when an assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void RefusedConnectionNeverOpens()
        {
            // Nothing listens on this port, so the connection is refused; the half-second sleep
            // lets the failed attempt finish before the state is checked.
            IClientWebSocket socket = Create("ws://127.0.0.1:47812/none");
            socket.Start();
            System.Threading.Thread.Sleep(500);
            Assert.False(socket.GetCanReceiveOrSend());
            Assert.Throws<Exception>(() => socket.Send("hello"));
        }
    }
}
