/*
 * Plain data for one mention: its guid, the original text, the trustee type and the operation
 * type.
 */
namespace Melnotro.Comments.Contracts.Model
{
    using Sdk.DxpAppServer.Common;

    public class Mention
    {
        public string MentionGuid { get; set; }

        public string OriginalString { get; set; }

        public AclTrusteeType MentionType { get; set; }

        public string OperationType { get; set; }
    }
}
