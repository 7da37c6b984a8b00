/*
 * Tells listeners that the selected document part changed, naming only the document by its id.
 */
using System;

namespace Melnotro.LayerStackManager.UI.Messages
{
  public class SelectedDocumentPartChangedMessage
  {
    public SelectedDocumentPartChangedMessage(Guid documentId)
    {
      DocumentId = documentId;
    }

    public Guid DocumentId { get; }
  }
}
