/*
 * Tells listeners that the selected stack changed, naming only the document by its id.
 */
using System;

namespace Melnotro.LayerStackManager.UI.Messages
{
  public class SelectedStackChangedMessage
  {
    public SelectedStackChangedMessage(Guid documentId)
    {
      DocumentId = documentId;
    }

    public Guid DocumentId { get; }
  }
}
