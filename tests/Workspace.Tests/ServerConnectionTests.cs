/*
 * Tests the servers provider and connection manager against a scripted AFS manager. Workspaces and
 * on-site servers come from List, and Workspace builds a workspace info with a name, subscription
 * guid and a hosting address derived from the name. The tests check the order and kinds of listed
 * servers, the empty result when the host has no manager, and the message the manager sends the
 * host to log in to a workspace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DXP;
using Host;
using Interop;
using RT_ClientServerInterface;
using Rt_EDMS;
using VaultExplorer.ServerConnection.Datalayer.Data;
using VaultExplorer.ServerConnection.Datalayer.Providers;
using VaultExplorer.ServerConnection.Datalayer.Services;
using Xunit;

namespace Workspace.Tests
{
    public class ServerConnectionTests
    {
        private readonly PluginHost host = new PluginHost();
        private readonly IEDMS_AFSManager afs = HostObject.Create<IEDMS_AFSManager>();

        public ServerConnectionTests()
        {
            HostObject.Answer(host.Client, "GetAFSManager", afs);
        }

        /// <summary>
        /// Answers items on Get rather than GetItem, which is the call these providers make on the
        /// list.
        /// </summary>
        private static IEDMS_ObjectList List(params object[] items)
        {
            var list = HostObject.Create<IEDMS_UserWorkspaceInfoList>();
            HostObject.Answer(list, "GetCount", items.Length);
            HostObject.Answer(list, "Get", args => items[(int)args[0]]);
            return list;
        }

        private static IEDMS_UserWorkspaceInfo Workspace(string name, string guid)
        {
            var workspace = HostObject.Create<IEDMS_UserWorkspaceInfo>();
            HostObject.Answer(workspace, "GetName", name);
            HostObject.Answer(workspace, "GetSpaceSubscriptionGuid", guid);
            // The hosting address embeds the name, so each workspace's address is predictable in
            // asserted messages.
            HostObject.Answer(workspace, "GetHostingUrl", "https://" + name + ".example.org");
            return workspace;
        }

        [Fact]
        public void ServerListHasWorkspacesThenOnSiteServersThatEnableWithTheirCatalog()
        {
            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "GetHRID", "Plant");
            HostObject.Answer(vault, "GetServiceURL", "http://127.0.0.1:9780/vault");
            HostObject.Answer(vault, "GetCatalogURL", "http://127.0.0.1:9780/catalog");
            HostObject.Answer(afs, "GetWorkspaces", List(Workspace("Team", "W1")));
            // The string is not a vault, and the expected list holds only Plant, so entries of
            // another type are left out.
            HostObject.Answer(afs, "GetOnPremServers", List(vault, "not a vault"));
            var enabled = new ManualResetEventSlim();

            var provider = new ServersProvider();
            List<ServerInfo> servers = provider.GetAvailableServers();

            // Workspaces come first, typed Cloud, then on-site servers typed Afs.
            Assert.Equal(new[] { "Team Cloud", "Plant Afs" }, servers.Select(s => $"{s.Name} {s.Type}"));
            ServerInfo onSite = servers[1];
            onSite.OnEnabledChanged += (o, e) => enabled.Set();
            // Enabled may already be true or turn true later; the handler is attached before the
            // check, so a change after it is still caught.
            Assert.True(onSite.Enabled || enabled.Wait(5000));
            // The on-site server's Url is its catalog address, not its service address.
            Assert.Equal("http://127.0.0.1:9780/catalog", onSite.Url);
            Assert.True(provider.IsAnyAvailableServer);
            Assert.True(provider.IsAvailableWorkspace);
        }

        [Fact]
        public void NoManagerMeansNoServers()
        {
            // The manager call now returns null, overriding the constructor's answer.
            HostObject.Answer(host.Client, "GetAFSManager", (object)null);
            var provider = new ServersProvider();
            Assert.Empty(provider.GetAvailableServers());
            Assert.False(provider.IsAnyAvailableServer);
        }

        [Fact]
        public void LoginToWorkspaceSendsItsAddressAndTheSessionToTheHost()
        {
            var sent = new List<string>();
            var portal = HostObject.Create<IDXPMelnotroPortal>();
            HostObject.Answer(portal, "UserName", "ann");
            HostObject.Answer(portal, "PortalSessionHandle", "S9");
            HostObject.Answer(host.Client, "GetDXPMelnotroPortal", portal);
            // Records each host message as name(parameters).
            HostObject.Answer(host.Client, "SendMessage", args => { sent.Add(args[0] + "(" + args[1] + ")"); return null; });
            HostObject.Answer(afs, "GetWorkspaces", List(Workspace("Team", "W1")));
            var manager = new ServerConnectionManager(new ServersProvider());

            // The guid matches without regard to case: w1 finds the workspace with guid W1, while
            // other matches none and sends nothing, leaving exactly one message.
            manager.LoginToWorkspace("w1");
            manager.LoginToWorkspace("other");

            // Parameters carry the workspace name, its hosting address, the portal user name and
            // the session handle behind a fixed prefix.
            Assert.Equal(new[] { "EDMSInterface:LoginWorkspace(Name=Team|Url=https://Team.example.org|UserName=ann|Session=*IDSGS*S9)" }, sent);
        }
    }
}
