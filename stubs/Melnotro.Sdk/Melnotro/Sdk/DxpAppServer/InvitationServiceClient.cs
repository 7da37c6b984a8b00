// Stand-in for the host SDK's invitation service client Melnotro.Sdk.DxpAppServer.InvitationServiceClient: no mail is sent; the
// invitations made are held in Created, per service address.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts.InvitationService;

namespace Melnotro.Sdk.DxpAppServer
{
    public class InvitationServiceClient
    {
        public static readonly ConcurrentDictionary<string, List<DTOInvite>> Created = new ConcurrentDictionary<string, List<DTOInvite>>();

        public InvitationServiceClient(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public Task CreateInvite(string sessionId, DTOInvite invite, bool sendEmail)
        {
            var invites = Created.GetOrAdd(Url, _ => new List<DTOInvite>());
            lock (invites)
                invites.Add(invite);
            return Task.CompletedTask;
        }
    }
}
