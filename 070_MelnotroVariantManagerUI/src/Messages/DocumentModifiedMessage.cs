using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when the document's modified state changes.
    /// </summary>
    public class DocumentModifiedMessage : MessageBase
    {
        public DocumentModifiedMessage(object sender, bool modified) : base(sender)
        {
            Modified = modified;
        }

        public bool Modified { get; }
    }
}
