/*
 * Uploads a local file to the sharing service as a new subject, optionally attaches a thumbnail,
 * then emails one invitation per recipient and returns the subject's landing-page URL. The order
 * is fixed because the thumbnail, subject lookup and invitations all need the subject id that only
 * the upload returns. Reading the subject back supplies the 3D preview URL that goes into the
 * invitation parameters. The connection provider supplies every service URL and the session id
 * sent with each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.InvitationService;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;

namespace Melnotro.ProjectDialogs.AFS
{
    public class A365Service : IA365Service
    {
        /// <summary>
        /// Used as both the subject's Type and its SourceId.
        /// </summary>
        private const string SubjectType = "Upload";

        private readonly IActiveConnectionProvider connectionProvider;

        public A365Service(IActiveConnectionProvider connectionProvider)
        {
            this.connectionProvider = connectionProvider;
        }
        
        public async Task<string> ShareWithInvitationAsync(string pathToFile, string pathToPreviewFile, string title, string comment, string[] shareToEmails, Melnotro.Sdk.DxpAppServer.SharingServiceProxy.SharingControl sharingControl)
        {
            var subject = new DTOCreateSubject
                          {
                              Description = string.Empty,
                              Name = title,
                              OriginalTimestamp = DateTime.UtcNow,
                              Type = SubjectType,
                              SourceId = SubjectType,
                              AccessRight = AccessRight.Read,
                              ShareToUsernames = shareToEmails,
                              SharingControl = sharingControl
                          };

            var client = new Melnotro.Sdk.DxpAppServer.SharingServiceClientRest(connectionProvider.GetSharingServiceUrl(), "1.0");

            string subjectId;
            // FileShare.ReadWrite lets the upload open a file that another process still has open
            // for writing; the stream is disposed only after the awaited upload completes.
            using (var fileStream = File.Open(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                subjectId = await client.CreateSubjectFromData(connectionProvider.GlobalSessionId, subject, fileStream, Path.GetFileName(pathToFile));
            }
            
            // The thumbnail is optional: a null or empty path, or a path to a file that does not
            // exist, skips this step without error.
            if (!string.IsNullOrEmpty(pathToPreviewFile) && File.Exists(pathToPreviewFile))
            {
                await client.PutSubjectThumbnail(subjectId, connectionProvider.GlobalSessionId, pathToPreviewFile, File.ReadAllBytes(pathToPreviewFile));
            }

            // The subject is read back only to get its Preview3DPCBUrl for the invitation.
            var response = await client.GetSubject(connectionProvider.GlobalSessionId, subjectId);

            // A null, empty or whitespace-only comment selects the plain invite type; any other
            // comment selects the type with a comment.
            var inviteType = string.IsNullOrWhiteSpace(comment) ? "GS.Invite.Design" : "GS.Invite.Design.WithComment";
            return await SendInviteForSubjectAsync(inviteType, subjectId, title, shareToEmails, comment, response.Preview3DPCBUrl, connectionProvider.GlobalSessionId, SubjectType);
        }

        private async Task<string> SendInviteForSubjectAsync(string type, string subjectId, string packageName, string[] emails, string comment, string previewUrl, string globalSessionId, string pluginName)
        {
            var uri = new Uri(connectionProvider.GetA365UploadsUrl());
            var landingPageUrl = Combine(uri, "/" + subjectId);
            var parameters = new List<DTOInviteParameter>
                             {
                                new DTOInviteParameter() { Name = "PackageName", Value = packageName },
                                new DTOInviteParameter() { Name = "SubjectId", Value = subjectId },
                                new DTOInviteParameter() { Name = "AddInviteIdToUrl", Value = "0" },
                                new DTOInviteParameter() { Name = "PreviewUrl", Value = previewUrl },
                                new DTOInviteParameter() { Name = "LandingUrl", Value = landingPageUrl.ToString() }
                             };

            // This check uses IsNullOrEmpty, so a whitespace-only comment is still added as a
            // parameter.
            if (!string.IsNullOrEmpty(comment))
            {
                parameters.Add(new DTOInviteParameter() { Name = "Comment", Value = comment });    
            }
            
            var client = new InvitationServiceClient(connectionProvider.GetInvitationServiceUrl());

            // Invitations are sent one at a time in array order, all with the same parameter
            // values; an exception stops the remaining sends. An empty array sends nothing but
            // still returns the URL.
            foreach (var email in emails)
            {
                await client.CreateInvite(globalSessionId, new DTOInvite()
                {
                    InviteeEmail = email,
                    Type = type,
                    Parameters = parameters.ToArray(),
                    Message = comment 
                }, false);
            }
            
            return landingPageUrl.AbsoluteUri;
        }
        
        /// <summary>
        /// Joins with exactly one slash at the seam: "a/" + "/b" drops one slash, "a" + "b" inserts
        /// one, and a single slash on either side is kept as is. An empty relative part returns the
        /// source unchanged.
        /// </summary>
        private Uri Combine(Uri source, string relativeUrl)
        {
            if (string.IsNullOrEmpty(relativeUrl))
            {
                return source;
            }

            var result = source.AbsoluteUri;

            var endsWithSlash = result.EndsWith("/");
            var startsWithSlash = relativeUrl.StartsWith("/");

            if (endsWithSlash && startsWithSlash)
            {
                result += relativeUrl.Substring(1);
            }
            else if (endsWithSlash || startsWithSlash)
            {
                result += relativeUrl;
            }
            else
            {
                result = result + "/" + relativeUrl;
            }

            return new Uri(result);
        }
    }
}
