// Stand-in for the comments service's DTO Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTOMention.

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTOMention
    {
        public string MentionGuid { get; set; }
        public int MentionType { get; set; }
    }
}
