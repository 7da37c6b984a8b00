/*
 * Tells listeners that the section selection changed, naming only the document by its id.
 */
using System;

namespace Melnotro.LayerStackManager.UI.Messages
{
  public class SelectedSectionChangedMessage
  {
    public SelectedSectionChangedMessage(Guid documentId)
    {
      DocumentId = documentId;
    }

    public Guid DocumentId { get; }
  }
}
