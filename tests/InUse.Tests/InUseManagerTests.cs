/*
 * Drives the in-use manager end to end. Host objects get the answers the manager reads: the data
 * folder, the user and vault GUIDs, and a workspace project with one loaded document. A
 * project-opened notification then goes through the host, and the manager's request to the HTTP
 * service in InUseProcessorTests comes back as per-document state. The test polls the manager for
 * that state instead of waiting on a callback. It then checks that a project the workspace cannot
 * resolve causes no further request.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Interop;
using Melnotro.Dxp.Edms.InUseManager;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;
using RT_ClientServerInterface;
using Rt_EDMS;
using Xunit;

namespace InUse.Tests
{
    /// <summary>
    /// The COM factory's manager in the stand-in host: a project opened in the host is sent to the
    /// in-use service, and the document's users the service answers reach the host's handler.
    /// </summary>
    public class InUseManagerTests
    {
        [Fact]
        public void AnOpenedProjectsDocumentReportsItsUsersToTheHost()
        {
            // Each run gets a fresh folder named from a hyphen-free GUID, so runs never share
            // files. Project and document sit side by side, which makes the document's path
            // relative to the project just "A.SchDoc".
            var folder = Path.Combine(Path.GetTempPath(), "inuse-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var projectFile = Path.Combine(folder, "Board.PrjPcb");
            var documentFile = Path.Combine(folder, "A.SchDoc");
            File.WriteAllText(projectFile, "");
            File.WriteAllText(documentFile, "");

            // The other test class serves here as the HTTP service: creating it starts a listener
            // on a free loopback port.
            var service = new InUseProcessorTests();
            var host = new PluginHost();
            HostObject.Answer(host.Client.GetClientAPI(), "SpecialFolder_MelnotroAllUserApplicationData", folder);
            var serverManager = host.Client.GetDXPServerManager();
            // The local user GUID "me" also appears as an editor in the service reply, so the
            // reply holds the local user plus one other editor.
            HostObject.Answer(serverManager.GetUserInfo(), "GetGUID", "me");
            HostObject.Answer(serverManager.GetEnterpriseVault(), "GetVaultGUID", "vault");
            var document = HostObject.Create<DXP.IDXPDocument>();
            HostObject.Answer(document, "DM_FullPath", documentFile);
            HostObject.Answer(document, "DM_DocumentIsLoaded", true);
            var project = HostObject.Create<RT_Workspace.IProject>();
            HostObject.Answer(project, "DM_ManagedProjectGUID", "project-1");
            HostObject.Answer(project, "DM_ProjectFullPath", projectFile);
            HostObject.Answer(project, "DM_VaultGUID", "vault");
            HostObject.Answer(project, "DM_IsLinkedToVault", true);
            HostObject.Answer(project, "DM_LogicalDocumentCount", 1);
            // With a count of 1 and the same answer for every index, the project exposes exactly
            // this one document.
            HostObject.Answer(project, "DM_LogicalDocuments", document);
            HostObject.Answer(host.Client.GetDXPWorkspace(), "DM_GetProjectFromPath", project);
            // Any path lookup yields a new server document, whatever the arguments.
            HostObject.Answer(host.Client, "GetDocumentByPath", args => HostObject.Create<IServerDocument>());

            using (service)
            {
                service.Answer("userstate", State("A.SchDoc", "me", "other"));
                // The manager is built against the listener's URL and session "session-1", the
                // value the service records from the session header.
                var manager = new Factory().CreateInUseManager(service.Url, "session-1");
                var serverDocument = HostObject.Create<IServerDocument>();
                HostObject.Answer(serverDocument, "GetFileName", projectFile);
                HostObject.Answer(serverDocument, "GetKind", "PcbProject");
                var notification = HostObject.Create<IDocumentNotification>();
                HostObject.Answer(notification, "GetCode", DocNotificationCodeEnumeration.DOCNOT_PROJECT_OPENED);
                HostObject.Answer(notification, "GetServerDocument", serverDocument);
                host.Notify(notification);

                // The host's callback and Stop go through the WPF dispatcher's Invoke and
                // InvokeAsync, which Mono lacks; the host asks the manager for the state instead.
                IEDMS_InUseDocumentState reported = null;
                // The loop makes up to 100 tries 50 ms apart, about five seconds, before the state
                // is taken as never reported.
                for (var i = 0; i < 100 && reported == null; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    reported = manager.GetDocumentState(documentFile);
                }

                Assert.Equal(1, service.RequestCount);
                Assert.Contains("A.SchDoc", service.LastRequestBody);
                Assert.NotNull(reported);
                Assert.Equal(documentFile, reported.GetDocumentFullPath());
                // Two users editing the same document, "me" and "other", make it an editing
                // conflict.
                Assert.True(reported.GetIsEditingConflict());
                // A path the manager holds no state for returns null rather than throwing.
                Assert.Null(manager.GetDocumentState(projectFile + ".missing"));

                // A project file the workspace does not hold is left alone.
                HostObject.Answer(host.Client.GetDXPWorkspace(), "DM_GetProjectFromPath", args => null);
                // The same notification is sent again, and the count staying at 1 shows that no
                // second request went out.
                host.Notify(notification);
                Assert.Equal(1, service.RequestCount);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds the service reply: one project whose GUID matches the project's
        /// DM_ManagedProjectGUID, one document at version 1, and one Edit usage per editor. For
        /// example, State("A.SchDoc", "me", "other") gives two usages.
        /// </summary>
        private static StatesResponse State(string document, params string[] editors) => new StatesResponse
        {
            Projects = new System.Collections.Generic.List<ProjectState>
            {
                new ProjectState
                {
                    Guid = "project-1",
                    Version = 1,
                    Documents = new System.Collections.Generic.List<ProjectDocumentState>
                    {
                        new ProjectDocumentState
                        {
                            RelativePath = document,
                            Version = 1,
                            Usages = editors.Select(e => new DocumentUsage { UserGuid = e, Action = UserAction.Edit }).ToList()
                        }
                    }
                }
            }
        };
    }
}
