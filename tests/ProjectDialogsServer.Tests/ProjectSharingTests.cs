/*
 * Checks that ProjectProvider shares a project with members, lists them back with their rights,
 * and then removes one. A fresh project GUID per instance keeps shares from other runs out. The
 * connection reports U1 as the signed-in user, so GetProjectSharesAsync can mark that member as
 * you.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Interop;
using Melnotro.ProjectDialogs.AFS;
using Melnotro.ProjectDialogs.AFS.Clients;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Projects;
using Xunit;

namespace ProjectDialogsServer.Tests
{
    public class ProjectSharingTests
    {
        private readonly string project = Guid.NewGuid().ToString();
        private readonly ProjectProvider provider;

        public ProjectSharingTests()
        {
            var connection = HostObject.Create<IActiveConnectionProvider>();
            HostObject.Answer(connection, "IsConnected", true);
            HostObject.Answer(connection, "GetUserGuid", "U1");
            HostObject.Answer(connection, "GetProjectServiceUrl", "http://127.0.0.1/projects");
            var session = HostObject.Create<ISessionProvider>();
            HostObject.Answer(session, "GetSession", "session");
            provider = new ProjectProvider(new IdsClientWorkspaceProvider(session, connection), new IdsClientGlobalProvider(session, connection),
                new ProjectsClientProvider(session, connection), new VaultClientProvider(session, connection),
                HostObject.Create<IProjectTypeMapper>(), connection, session, HostObject.Create<IShareManagerProvider>());
        }

        /// <summary>
        /// Wraps an ACL entry whose AccessRights is the enum value cast to int; TrusteeType is
        /// passed as given, 0 for the users and 1 for the group in these tests.
        /// </summary>
        private static ProjectShareItem Share(string id, ShareProjectMemberType type, int trusteeType, AccessRights rights)
            => new ProjectShareItem(new ACLObject { AccessRights = (int)rights, TrusteeType = trusteeType, ObjectType = "Vault" })
            {
                Member = new ShareMember(id, type, true)
            };

        [Fact]
        public async Task SharedMembersAreListedWithTheirRightsAndRemovedOnesLeave()
        {
            // The third argument adds members and the fifth removes them.
            await provider.ShareProjectAsync(project, "", new[]
            {
                Share("U1", ShareProjectMemberType.User, 0, AccessRights.Owner),
                Share("U2", ShareProjectMemberType.User, 0, AccessRights.Edit),
                Share("G1", ShareProjectMemberType.Group, 1, AccessRights.View)
            }, null, null);

            // Listing as U1: the Owner entry for U1 is both you and owner, the Edit entry can
            // edit, and the View group cannot.
            var shares = await provider.GetProjectSharesAsync(project, "U1", false);

            var you = shares.Single(share => share.Member.Id == "U1").Member;
            Assert.True(you.IsYou && you.IsOwner);
            var editor = shares.Single(share => share.Member.Id == "U2");
            Assert.True(editor.CanEdit);
            Assert.False(editor.Member.IsYou || editor.Member.IsOwner);
            var group = shares.Single(share => share.Member.Id == "G1");
            Assert.Equal(ShareProjectMemberType.Group, group.Member.MemberType);
            Assert.False(group.CanEdit);

            // Removing only the editor leaves the owner and the group, in the order they were
            // added.
            await provider.ShareProjectAsync(project, "", null, null, new[] { editor });

            Assert.Equal(new[] { "U1", "G1" }, (await provider.GetProjectSharesAsync(project, "U1", false)).Select(share => share.Member.Id));
        }
    }
}
