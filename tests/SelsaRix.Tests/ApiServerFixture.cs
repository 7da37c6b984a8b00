/*
 * Starts an in-process API server on a free loopback port with one registered user, then writes
 * that server's URL and the user's credentials into the stored Melnotro configuration, so code
 * under test connects to it. Dispose stops the server.
 */
using System;
using System.Net;
using System.Net.Sockets;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;
using SelsaRixApi;

namespace SelsaRix.Tests
{
    /// <summary>
    /// Starts the API replacement on a free port of 127.0.0.1 and saves the Melnotro settings that
    /// point at it, as the settings dialog would.
    /// </summary>
    public sealed class ApiServerFixture : IDisposable
    {
        public const string Login = "designer@example.com";
        public const string Password = "s3cret";

        public ApiServerFixture()
        {
            Server = new SelsaRixApiServer($"http://127.0.0.1:{FreePort()}/");
            Server.AddUser(Login, Password);
            Server.Start();

            // The stored configuration is loaded, changed and saved back, so its other settings
            // keep their values.
            var store = new ConfigurationStore<ConfigurationModelMelnotro>();
            var configuration = store.GetConfiguration();
            configuration.UrlApi = Server.Url;
            configuration.UserLogin = Login;
            configuration.UserPassword = Password;
            store.SaveConfiguration(configuration);
        }

        public SelsaRixApiServer Server { get; }

        public static int FreePort()
        {
            // Binding to port 0 lets the operating system choose an unused port, which is read
            // back and released for the server to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            // Only the server is stopped; the saved settings stay as written.
            Server.Stop();
        }
    }
}
