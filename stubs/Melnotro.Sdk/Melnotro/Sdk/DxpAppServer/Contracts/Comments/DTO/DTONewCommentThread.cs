// Stand-in for the comments service's DTO Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTONewCommentThread: a thread as the client sends it.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTONewCommentThread
    {
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
        public string AssignedTo { get; set; }
        public string Text { get; set; }
        public string Data { get; set; }
        public string Drawing { get; set; }
        /// <summary>Base64 image of the design at the time of the comment.</summary>
        public string Screenshot { get; set; }
        public List<DTOMentionOperation> Mentions { get; set; }
    }
}
