/*
 * Base view model for panels inside a stackup document view. Both constructors resolve the same
 * DocumentViewModel, whether the child hangs directly off the document or off another child.
 * Messenger handlers compare each message's DocumentId with this document. They raise change
 * notifications for the derived flags only when the ids match. Source updates and update scopes
 * are forwarded to the document view model rather than handled locally.
 */
using System;
using Melnotro.ExtensibleLibraries.Wpf;
using Melnotro.Infrastructure.Transactions;
using Melnotro.Infrastructure.Wpf;
using Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors;
using Melnotro.LayerStackManager.Messages;
using Melnotro.LayerStackManager.UI.Messages;
using Melnotro.LayerStackManager.UI.Services;
using Melnotro.MaterialLibrary;

namespace Melnotro.LayerStackManager.UI.ViewModels
{
  public abstract class DocumentViewChildViewModelBase
    : ViewModelBase, IDocumentViewChildViewModel
  {
    public DocumentViewChildViewModelBase(DocumentViewModelBase documentViewModel)
      : base(documentViewModel.DocumentUIContainer, documentViewModel)
    {
      DocumentViewModel = documentViewModel;
      // The provider is built lazily on the first read of GridSettingsIdProvider. This means the
      // virtual CreateGridSettingsProvider, and the FullViewPath it reads, are not evaluated while
      // the base constructor is still running.
      gridSettingsIdProvider = new Lazy<IEntityGridSettingsIdProvider>(CreateGridSettingsProvider);
    }

    public DocumentViewChildViewModelBase(DocumentViewChildViewModelBase parentViewModel)
      : base(parentViewModel.DocumentViewModel.DocumentUIContainer, parentViewModel)
    {
      // A nested child inherits its parent's document view model, so every level reaches the same
      // document.
      DocumentViewModel = parentViewModel.DocumentViewModel;
      gridSettingsIdProvider = new Lazy<IEntityGridSettingsIdProvider>(CreateGridSettingsProvider);
    }

    public DocumentViewModelBase DocumentViewModel { get; }
    IDocumentViewModel IDocumentViewChildViewModel.DocumentViewModel => DocumentViewModel;

    public virtual string ViewDisplayName
    {
      get { return GetType().Name; }
    }

    public Melnotro.LayerStackManager.Services.IStackupDocumentInternal Document => DocumentViewModel.Document;

    public IMaterialLibrary MaterialLibrary => Document.MaterialLibrary;

    public bool IsRigidFlex2 => Document.IsRigidFlex2;

    public bool IsViewVisible => GetIsViewVisible();

    /// <summary>
    /// Example: with 'Board' selected on a rigid-flex-2 document, only the view whose ViewId is
    /// 'Board' is visible. In every other case, including 'Board' selected on a non-rigid-flex-2
    /// document, every view except 'Board' is visible.
    /// </summary>
    private bool GetIsViewVisible()
    {
      // When selected view is 'Board', then all design boards need to be shown.  
      if (DocumentViewModel.SelectedDocumentPartViewId == "Board" && IsRigidFlex2)
      {        
          return ViewId == "Board";        
      }
      {
        return ViewId != "Board";
      }
    }

    /// <summary>
    /// True only when no stack id is selected and the blank section is not selected either. Both
    /// the stack and section messages refresh it.
    /// </summary>
    public bool IsLayerStackNotSelected => DocumentViewModel.SelectedStackId == null
      && !DocumentViewModel.IsSelectedBlankSection;

    public IEntityGridSettingsIdProvider GridSettingsIdProvider => gridSettingsIdProvider.Value;

    /// <summary>
    /// Override to give a view its own grid settings key. The default keys the settings by this
    /// view's full path.
    /// </summary>
    protected virtual IEntityGridSettingsIdProvider CreateGridSettingsProvider()
    {
      return new LayerGridSettingsIdProvider(FullViewPath);
    }

    protected override void SubscribeMessenger()
    {
      base.SubscribeMessenger();
      Messenger.Register<DocumentFeatureSetChangedMessage>(this, OnDocumentFeatureSetChangedMessage);
      Messenger.Register<DocumentValidationResultChangedMessage>(this, OnDocumentValidationResultChangedMessage);
      Messenger.Register<SelectedStackChangedMessage>(this, OnSelectedStackChangedMessage);
      Messenger.Register<SelectedSectionChangedMessage>(this, OnSelectedSectionChangedMessage);
      Messenger.Register<SelectedDocumentPartChangedMessage>(this, OnSelectedPartChangedMessage);
    }

    /// <summary>
    /// Unregisters the same five message types and handlers that SubscribeMessenger registers, so
    /// the two lists must be kept in step.
    /// </summary>
    protected override void UnsubscribeMessenger()
    {
      base.UnsubscribeMessenger();
      Messenger.Unregister<DocumentFeatureSetChangedMessage>(this, OnDocumentFeatureSetChangedMessage);
      Messenger.Unregister<DocumentValidationResultChangedMessage>(this, OnDocumentValidationResultChangedMessage);
      Messenger.Unregister<SelectedStackChangedMessage>(this, OnSelectedStackChangedMessage);
      Messenger.Unregister<SelectedSectionChangedMessage>(this, OnSelectedSectionChangedMessage);
      Messenger.Unregister<SelectedDocumentPartChangedMessage>(this, OnSelectedPartChangedMessage);
    }

    private void OnDocumentFeatureSetChangedMessage(DocumentFeatureSetChangedMessage message)
    {
      // Messages from other open documents are ignored.
      if (message.DocumentId == Document.DocumentId)
      {
        // These flags are recomputed from the document on each read, so bindings only see a new
        // feature set after these notifications.
        NotifyPropertyChanged(() => IsPrintedType);
        NotifyPropertyChanged(() => IsRigidFlex);
        NotifyPropertyChanged(() => IsRigidFlex2);
      }
    }

    private void OnSelectedPartChangedMessage(SelectedDocumentPartChangedMessage message)
    {
      if (message.DocumentId == Document.DocumentId)
      {
        NotifyPropertyChanged(() => IsViewVisible);
      }
    }

    private void OnSelectedSectionChangedMessage(SelectedSectionChangedMessage message)
    {
      if (message.DocumentId == Document.DocumentId)
      {
        NotifyPropertyChanged(() => IsLayerStackNotSelected);
      }
    }

    private void OnSelectedStackChangedMessage(SelectedStackChangedMessage message)
    {
      if (message.DocumentId == Document.DocumentId)
      {
        NotifyPropertyChanged(() => IsLayerStackNotSelected);
      }
    }

    private void OnDocumentValidationResultChangedMessage(DocumentValidationResultChangedMessage message)
    {
      if (message.DocumentId == Document.DocumentId)
      {
        // A validation change in this document makes the validation manager recompute its overall
        // result.
        ValidationManager.UpdateOverallValidationResult();
      }
    }

    /// <summary>
    /// False when the document, its feature set manager or the active feature set is null.
    /// Otherwise true when the printed electronics feature id is present.
    /// </summary>
    public bool IsPrintedType => Document?.FeatureSetManager?.ActiveFeatureSet != null
      && Document.FeatureSetManager.ActiveFeatureSet.ContainsKey(PrintedElectronicsStackupFeature.Id);

    /// <summary>
    /// True when either the basic or the advanced rigid-flex feature is active, with the same null
    /// handling as IsPrintedType.
    /// </summary>
    public bool IsRigidFlex => Document?.FeatureSetManager?.ActiveFeatureSet != null
      && (Document.FeatureSetManager.ActiveFeatureSet.ContainsKey(RigidFlexFeature.Id) ||
          Document.FeatureSetManager.ActiveFeatureSet.ContainsKey(RigidFlexAdvancedFeature.Id));

    protected override NestedScope NewUpdateFromSourceScope()
    {
      return DocumentViewModel.NewUpdateFromSourceScope();
    }

    protected override void UpdateSource(string actionName, Action updateAction, Action<Exception> onErrorAction = null, bool skipUndoRecord = false)
    {
      // Every argument is passed through unchanged, so a child's edits run under the document view
      // model's update handling, including the undo option.
      DocumentViewModel.UpdateSource(actionName, updateAction, onErrorAction, skipUndoRecord);
    }

    private readonly Lazy<IEntityGridSettingsIdProvider> gridSettingsIdProvider;
  }
}
