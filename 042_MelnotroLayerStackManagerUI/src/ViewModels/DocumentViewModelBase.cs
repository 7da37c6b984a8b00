/*
 * Holds one stackup document's selection state and announces every change through the messenger.
 * Each message carries only the document id, so listeners filter by document and then read the new
 * value back from this object. It also makes the base class's update scope and UpdateSource
 * public, so that child views can change the document through it.
 */
using System;
using Melnotro.Infrastructure.Transactions;
using Melnotro.Infrastructure.Wpf;
using Melnotro.LayerStackManager.Services;
using Melnotro.LayerStackManager.UI.Messages;

namespace Melnotro.LayerStackManager.UI.ViewModels
{
  /// <summary>
  /// The view model of one stackup document. It owns the UI container its child views share, keeps
  /// the selection and tells the children of each selection change through the shared messenger.
  /// </summary>
  public abstract class DocumentViewModelBase : ViewModelBase, IDocumentViewModel
  {
    protected DocumentViewModelBase(IStackupDocumentInternal document, UIContainer documentUIContainer)
      : base(documentUIContainer, null)
    {
      Document = document;
      DocumentUIContainer = documentUIContainer;
    }

    public IStackupDocumentInternal Document { get; }

    public UIContainer DocumentUIContainer { get; }

    public string SelectedDocumentPartViewId
    {
      get { return selectedDocumentPartViewId; }
      set
      {
        // Stored before sending so that listeners reading the property see the new value. Every
        // set sends a message, even when the value is unchanged.
        selectedDocumentPartViewId = value;
        Messenger.Send(new SelectedDocumentPartChangedMessage(Document.DocumentId));
      }
    }

    public Guid? SelectedStackId
    {
      get { return selectedStackId; }
      set
      {
        // Same order here: store first, then notify, with no check for an unchanged value.
        selectedStackId = value;
        Messenger.Send(new SelectedStackChangedMessage(Document.DocumentId));
      }
    }

    public bool IsSelectedBlankSection
    {
      get { return isSelectedBlankSection; }
      set
      {
        isSelectedBlankSection = value;
        Messenger.Send(new SelectedSectionChangedMessage(Document.DocumentId));
      }
    }

    /// <summary>
    /// The new keyword hides the base member in order to make it public; a call through a
    /// base-typed reference reaches the base member, which does the same thing.
    /// </summary>
    public new NestedScope NewUpdateFromSourceScope()
    {
      return base.NewUpdateFromSourceScope();
    }

    public new void UpdateSource(string actionName, Action updateAction, Action<Exception> onErrorAction = null, bool skipUndoRecord = false)
    {
      base.UpdateSource(actionName, updateAction, onErrorAction, skipUndoRecord);
    }

    private string selectedDocumentPartViewId;
    private Guid? selectedStackId;
    private bool isSelectedBlankSection;
  }
}
