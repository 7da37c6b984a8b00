// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.Foundation.DTOJsonPatchOperation: one JSON Patch operation.

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.Foundation
{
    public class DTOJsonPatchOperation
    {
        public string Op { get; set; }
        public string Path { get; set; }
        public object Value { get; set; }
    }
}
