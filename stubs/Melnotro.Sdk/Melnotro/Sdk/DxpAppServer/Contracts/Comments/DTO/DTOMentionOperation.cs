// Stand-in for the comments service's DTO Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTOMentionOperation.

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTOMentionOperation : DTOMention
    {
        public string OperationType { get; set; }
    }
}
