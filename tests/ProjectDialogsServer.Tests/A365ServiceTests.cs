/*
 * Checks that sharing a design file with invitations uploads it and creates one invitation per
 * address through InvitationServiceClient. Its Created map, keyed by invitation service URL,
 * records what was sent. Each test uses a fresh invitation URL, so entries from other tests never
 * mix in.
 */
using System;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.ProjectDialogs.AFS;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using Xunit;

namespace ProjectDialogsServer.Tests
{
    public class A365ServiceTests
    {
        /// <summary>
        /// Every service URL points at the loopback address; only the invitation URL varies between
        /// tests.
        /// </summary>
        private static IActiveConnectionProvider Connection(string invitationUrl)
        {
            var connection = HostObject.Create<IActiveConnectionProvider>();
            HostObject.Answer(connection, "GetSharingServiceUrl", "http://127.0.0.1/sharing");
            HostObject.Answer(connection, "GetA365UploadsUrl", "http://127.0.0.1/uploads/");
            HostObject.Answer(connection, "GetInvitationServiceUrl", invitationUrl);
            HostObject.Answer(connection, "GlobalSessionId", "session");
            return connection;
        }

        [Theory]
        [InlineData("Have a look", "GS.Invite.Design.WithComment")]
        [InlineData("", "GS.Invite.Design")]
        public async System.Threading.Tasks.Task ShareInvitesEveryMemberToTheLandingPage(string comment, string inviteType)
        {
            // A new GUID in the URL makes this run's Created entry unique.
            string invitationUrl = "http://127.0.0.1/invitations/" + Guid.NewGuid();
            string design = Path.GetTempFileName();
            try
            {
                // The returned landing URL must sit under the uploads URL, and each invite carries
                // that same URL as its LandingUrl parameter.
                string landing = await new A365Service(Connection(invitationUrl)).ShareWithInvitationAsync(design, null, "Board",
                    comment, new[] { "ann@example.com", "bob@example.com" }, SharingControl.ViewersCanDownload);

                Assert.StartsWith("http://127.0.0.1/uploads/", landing);
                var invites = InvitationServiceClient.Created[invitationUrl];
                Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, invites.Select(invite => invite.InviteeEmail));
                Assert.All(invites, invite =>
                {
                    // A non-empty comment switches the invite type to the WithComment variant and
                    // adds a Comment parameter; an empty comment adds neither.
                    Assert.Equal(inviteType, invite.Type);
                    Assert.Equal(landing, invite.Parameters.Single(p => p.Name == "LandingUrl").Value);
                    Assert.Equal("Board", invite.Parameters.Single(p => p.Name == "PackageName").Value);
                    Assert.Equal(comment != "", invite.Parameters.Any(p => p.Name == "Comment"));
                });
            }
            finally
            {
                File.Delete(design);
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task ADesignStillOpenInTheEditorIsShared()
        {
            string invitationUrl = "http://127.0.0.1/invitations/" + Guid.NewGuid();
            string design = Path.GetTempFileName();
            // Opened for read-write with FileShare.Read, so the service has to read the file while
            // another handle holds it.
            using (File.Open(design, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                await new A365Service(Connection(invitationUrl)).ShareWithInvitationAsync(design, null, "Board", "",
                    new[] { "ann@example.com" }, SharingControl.ViewersCanDownload);
            }
            // The temporary file is deleted only after the handle is disposed.
            File.Delete(design);

            Assert.Single(InvitationServiceClient.Created[invitationUrl]);
        }
    }
}
