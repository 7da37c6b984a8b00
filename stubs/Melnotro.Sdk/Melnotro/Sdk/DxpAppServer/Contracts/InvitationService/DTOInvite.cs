// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.InvitationService.DTOInvite: an invitation mailed to one person.
namespace Melnotro.Sdk.DxpAppServer.Contracts.InvitationService
{
    public class DTOInvite
    {
        public string InviteeEmail { get; set; }
        public string Type { get; set; }
        public DTOInviteParameter[] Parameters { get; set; }
        public string Message { get; set; }
    }
}
