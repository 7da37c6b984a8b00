/*
 * Message that a document's data changed, carrying its sender.
 */
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.Contracts.Messages
{
    public class DocumentDataChangedMessage : MessageBase
    {
        /// <summary>
        /// A caller that passes no changed argument sends Changed as true.
        /// </summary>
        public DocumentDataChangedMessage(object sender, bool changed = true) : base(sender)
        {
            Changed = changed;
        }

        public bool Changed { get; }
    }
}
