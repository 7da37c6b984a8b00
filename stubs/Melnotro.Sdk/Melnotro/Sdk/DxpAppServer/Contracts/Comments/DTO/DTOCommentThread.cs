// Stand-in for the comments service's DTO Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTOCommentThread: a thread as the server holds it.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTOCommentThread
    {
        public string Guid { get; set; }
        public int ThreadNumber { get; set; }
        public DateTime CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedAt { get; set; }
        public string ModifiedBy { get; set; }
        public string EntityId { get; set; }
        public int Status { get; set; }
        public string AssignedTo { get; set; }
        public Dictionary<string, string> Properties { get; set; }
        public string Data { get; set; }
        public string Drawing { get; set; }
        public string OriginalStateScreenshotUrl { get; set; }
        public List<DTOComment> Comments { get; set; } = new List<DTOComment>();
    }
}
