// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Messages.DocumentValidationResultChangedMessage.
using System;

namespace Melnotro.LayerStackManager.Messages
{
    public class DocumentValidationResultChangedMessage
    {
        public DocumentValidationResultChangedMessage(Guid documentId)
        {
            DocumentId = documentId;
        }

        public Guid DocumentId { get; }
    }
}
