// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Messages.DocumentFeatureSetChangedMessage.
using System;

namespace Melnotro.LayerStackManager.Messages
{
    public class DocumentFeatureSetChangedMessage
    {
        public DocumentFeatureSetChangedMessage(Guid documentId)
        {
            DocumentId = documentId;
        }

        public Guid DocumentId { get; }
    }
}
