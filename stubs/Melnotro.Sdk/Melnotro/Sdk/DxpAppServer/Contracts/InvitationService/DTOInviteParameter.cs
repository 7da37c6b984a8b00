// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.InvitationService.DTOInviteParameter: a named value of an invitation's text.
namespace Melnotro.Sdk.DxpAppServer.Contracts.InvitationService
{
    public class DTOInviteParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
