/*
 * Shared base for the constraint manager view models, adding commands, a validation list,
 * notification messages and a set of view options over the data objects held by
 * StrictlyTypedViewModel. Option properties such as DisplayUnit and ZoomSelected are not stored
 * here: each getter reads the value from the data objects by property name, and each setter writes
 * it back and then raises the change notification, with a per-property flag blocking re-entrant
 * writes. Actions that need a single target, such as validation, synchronization and switching to
 * the dialog view, use the first data object and do nothing when there is none. OnReload rebuilds
 * the notification list so a pending synchronization shows as a warning whose Update button runs
 * SyncObjectsCommand.
 */
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Controls.Wpf;
using System.Collections.Generic;
using InteractiveProperties.Providers.CM.DataModel.Wrappers;
using InteractiveProperties.Providers.CM.Views.Behaviors;
using Melnotro.Data.Dimensional;
using System.Windows.Input;


namespace Melnotro.Designer.InteractiveProperties.Providers.CM.Views;

/// <summary>
/// Base class for all Constraint manager view model classes.
/// </summary>
public abstract class BaseCMViewModel: StrictlyTypedViewModel
{
    /// <summary>
    /// Backing list returned by NotificationMessages; OnReload clears and refills it on every
    /// reload.
    /// </summary>
    private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();
    public ObservableCollection<IValidationWrapper> ValidationConclusion
    {
        get
        {
            // A new collection is built on each read, so the view gets a fresh snapshot whenever a
            // ValidationConclusion change is raised, rather than a list updated in place.
            return new ObservableCollection<IValidationWrapper>(GetValidationConclusions());
        }
    }

    private ICommand switchToDialogViewCommand;
    public ICommand SwitchToDialogViewCommand
    {
        get
        {
            // Can-execute returns true unconditionally, so the command stays enabled even without
            // a data object; SwitchToDialogView handles that case itself.
            return switchToDialogViewCommand ?? (switchToDialogViewCommand = new SimpleCommand(SwitchToDialogView, () => true));
        }
    }

    private ICommand createColumnsSetCommand;
    public ICommand CreateColumnsSetCommand
    {
        get
        {
            return createColumnsSetCommand ?? (createColumnsSetCommand = new SimpleCommand(CreateColumnsSet, () => false));
        }
    }

    private ICommand saveColumnsSetCommand;
    public ICommand SaveColumnsSetCommand
    {
        get
        {
            return saveColumnsSetCommand ?? (saveColumnsSetCommand = new SimpleCommand(SaveColumnsSet, CanSaveColumnsSet));
        }
    }

    private ICommand deleteColumnsSetCommand;
    public ICommand DeleteColumnsSetCommand
    {
        get
        {
            return deleteColumnsSetCommand ?? (deleteColumnsSetCommand = new SimpleCommand(DeleteColumnsSet, CanDeleteColumnsSet));
        }
    }

    private ICommand validateDocumentCommand;
    public ICommand ValidateDocumentCommand
    {
        get
        {
            return validateDocumentCommand ?? (validateDocumentCommand = new SimpleCommand(ValidateDocument));
        }
    }

    private ICommand syncObjectsCommand;
    public ICommand SyncObjectsCommand
    {
        get
        {
            return syncObjectsCommand ??
                   (syncObjectsCommand = new SimpleCommand(DoSynchronization));
        }
    }

    /// <summary>
    /// Fixed overlay choices offered to the view, in this order; the DeselectOverlayKind property
    /// holds the selected one.
    /// </summary>
    public DeselectOverlayKind[] AvailableOverlayKinds { get; } =
        [DeselectOverlayKind.NoOverlay, DeselectOverlayKind.GrayOutColor, DeselectOverlayKind.Crosshatch];

    private bool CanDeleteColumnsSet()
    {
        return false;
    }

    private void DeleteColumnsSet()
    {
    }

    private bool CanSaveColumnsSet()
    {
        return false;
    }

    private void SaveColumnsSet()
    {
    }

    private void CreateColumnsSet()
    {
    }

    private void SwitchToDialogView()
    {
        // The as cast yields null for an empty list or for a first element that is not a
        // BaseCmDataObject, and both cases return early.
        var dataObject = DataObjectsInternal?.FirstOrDefault() as BaseCmDataObject;

        if (dataObject == null)
            return;

        dataObject.SwitchToDialogView();
    }

    private IValidationWrapper currentValidationConclusion;
    public IValidationWrapper CurrentValidationConclusion
    {
        get
        {
            return currentValidationConclusion;
        }
        set
        {
            currentValidationConclusion = value;
            OnPropertyChanged(nameof(CurrentValidationConclusion));
        }
    }

    private IEnumerable<IValidationWrapper> GetValidationConclusions()
    {
        if (DataObjectsInternal == null)
            return new List<IValidationWrapper>();

        // The data objects' value stored under the name ValidationConclusion is cast to a wrapper
        // array; group entries then get the expand handler and hidden entries are filtered out.
        var conclusions = (IValidationWrapper[])GetDataObjectPropertyValue(nameof(ValidationConclusion));


        foreach (var col in conclusions.Where(x => x.IsGroup))
        {
            // Removing the handler before adding it keeps one subscription per group, even though
            // this method runs on every read of ValidationConclusion.
            col.ExpandedChanged -= NotifyValidationChanged;
            col.ExpandedChanged += NotifyValidationChanged;
        }

        // The filter is lazy and is evaluated when the ObservableCollection constructor enumerates
        // it.
        return conclusions.Where(x => !x.Hidden);
    }

    private void NotifyValidationChanged(object sender, bool e)
    {
        // Expanding or collapsing a group makes the view re-read ValidationConclusion, which
        // rebuilds the filtered list.
        OnPropertyChanged(nameof(ValidationConclusion));
    }

    private ICommand navigateToRuleCommand;
    public ICommand NavigateToRuleCommand
    {
        get
        {
            return navigateToRuleCommand ?? (navigateToRuleCommand = new SimpleCommand(NavigateToRule));
        }
    }

    private void NavigateToRule()
    {
        // Navigation happens only for a selected leaf conclusion; group rows and an empty
        // selection are ignored.
        if (CurrentValidationConclusion != null && !CurrentValidationConclusion.IsGroup)
        {
            CurrentValidationConclusion.NavigateToRule();
        }
    }

    private void ValidateDocument()
    {
        var model = DataObjects?.FirstOrDefault();
        model?.ValidateDocument();
    }

    private void DoSynchronization()
    {
        var model = DataObjects?.FirstOrDefault();
        // Synchronization runs only when the first data object reports it is needed; with no data
        // object the comparison with true is false and nothing happens.
        if (model?.IsSyncRequired == true)
            model?.ExecuteSync();
    }

    protected override void OnReload()
    {
        // Old messages are cleared before the base reload, so a warning from an earlier state does
        // not remain once synchronization is no longer required.
        notificationMessages.Clear();
        base.OnReload();

        var model = DataObjects?.FirstOrDefault();

        if (model?.IsSyncRequired == true)
        {
            notificationMessages.Add(new PanelNotificationMessage(
                NotificationMessageType.Warning,
                "Data are not synchronized yet",
                "Update",
                SyncObjectsCommand));
        }

        // Raised after the list is rebuilt because HaveNotifications is computed from the list,
        // and changes to the collection alone do not notify it.
        OnPropertyChanged(nameof(HaveNotifications));
        OnPropertyChanged(nameof(NotificationMessages));
    }

    #region Display unit
    ///<summary>
    ///Displayed units: only units supported in this mode.
    ///</summary>
    private UnitSystem GetDisplayUnit()
    {
        // With no data objects the default UnitSystem is returned without querying.
        if (DataObjectsInternal == null)
            return default;
        else
            return (UnitSystem)GetDataObjectPropertyValue(nameof(DisplayUnit));
    }

    private void SetDisplayUnit(UnitSystem newValue)
    {
        // The value is written to the data objects before notifying, so a binding that re-reads
        // DisplayUnit sees the new value.
        SetDataObjectPropertyValue(nameof(DisplayUnit), newValue);
        OnPropertyChanged(nameof(DisplayUnit));
    }
    #endregion

    #region ZoomSelected
    /// <summary>
    /// Zooms the document workspace onto the contextually selected object within a document when selectable objects are selected within the PCB Panel.
    /// </summary>
    private bool GetZoomSelected()
    {
        if (DataObjectsInternal == null)
            return false;
        else
            return (bool)GetDataObjectPropertyValue(nameof(ZoomSelected));
    }

    private void SetZoomSelected(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(ZoomSelected), newValue);
        OnPropertyChanged(nameof(ZoomSelected));
    }
    #endregion

    #region SelectPrimitives
    private bool GetSelectPrimitives()
    {
        if (DataObjectsInternal == null)
            return false;
        else
            return (bool)GetDataObjectPropertyValue(nameof(SelectPrimitives));
    }

    private void SetSelectPrimitives(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(SelectPrimitives), newValue);
        OnPropertyChanged(nameof(SelectPrimitives));
    }
    #endregion

    #region DeselectOverlayKind
    /// <summary>
    /// If the mode is enabled, all objects are grayed out. Only the contextually selected objects are shown in their original color.
    /// </summary>
    private DeselectOverlayKind GetDeselectOverlayKind()
    {
        if (DataObjectsInternal == null)
            return default;
        else
            return (DeselectOverlayKind)GetDataObjectPropertyValue(nameof(DeselectOverlayKind));
    }

    private void SetDeselectOverlayKind(DeselectOverlayKind newValue)
    {
        SetDataObjectPropertyValue(nameof(DeselectOverlayKind), newValue);
        OnPropertyChanged(nameof(DeselectOverlayKind));
    }
    #endregion

    #region sync
    /// <summary>
    /// Read-only; the value comes from the data objects on every read and is false when none are
    /// assigned.
    /// </summary>
    public bool IsSyncRequired
    {
        get
        {
            return GetIsSyncRequired();
        }
    }

    private bool GetIsSyncRequired()
    {
        if (DataObjectsInternal == null)
            return false;
        else
            return (bool)GetDataObjectPropertyValue(nameof(IsSyncRequired));
    }
    #endregion 

    #region Display unit
    private bool supressDisplayUnit;
    [ViewGeneratorIgnore]
    public override bool UseNotificationsPanel
    {
        get
        {
            // Fixed at true, so every constraint manager view requests the notifications panel.
            return true;
        }
    }

    public override bool HaveNotifications
    {
        get
        {
            return NotificationMessages.Any();
        }
    }

    public override IEnumerable<IPanelNotificationMessage> NotificationMessages
    {
        get
        {
            return notificationMessages;
        }
    }

    /// <summary>
    /// Zooms the document workspace onto the contextually selected object within a document when selectable objects are selected within the PCB Panel.
    /// </summary>
    private bool supressZoomSelected;

    private bool supressSelectPrimitives;

    /// <summary>
    /// If the mode is enabled, all objects are grayed out. Only the contextually selected objects are shown in their original color.
    /// </summary>
    private bool supressDeselectOverlayKind;

    /// <summary>
    /// Typed view over the base object list; derived view models declare their own DataObjects with
    /// a narrower element type, while the members of this class use this one.
    /// </summary>
    [ViewGeneratorIgnore]
    public IEnumerable<BaseCmDataObject> DataObjects
    {
        get
        {
            var dataObjects = DataObjectsInternal;
            return dataObjects?.Cast<BaseCmDataObject>();
        }
        set
        {
            // Reassigning the same sequence returns before any notification.
            if (DataObjectsInternal == value)
                return;

            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    /// <summary>
    /// Returns a scopes group header display name.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        get { return "Constraints Manager"; }
    }
    public UnitSystem DisplayUnit
    {
        get
        {
            return GetDisplayUnit();
        }
        set
        {
            // The flag stays set for the duration of the write, so if writing the value or raising
            // the notification leads back into this setter, the nested call is dropped instead of
            // recursing; finally clears the flag even when the write throws.
            if (!supressDisplayUnit)
            {
                try
                {
                    supressDisplayUnit = true;
                    SetDisplayUnit(value);
                }
                finally
                {
                    supressDisplayUnit = false;
                }
            }
        }
    }

    public bool ZoomSelected
    {
        get
        {
            return GetZoomSelected();
        }
        set
        {
            // Same re-entrancy guard as DisplayUnit, but with its own flag, so only a nested write
            // of this same option is dropped.
            if (!supressZoomSelected)
            {
                try
                {
                    supressZoomSelected = true;
                    SetZoomSelected(value);
                }
                finally
                {
                    supressZoomSelected = false;
                }
            }
        }
    }

    public bool SelectPrimitives
    {
        get
        {
            return GetSelectPrimitives();
        }
        set
        {
            if (!supressSelectPrimitives)
            {
                try
                {
                    supressSelectPrimitives = true;
                    SetSelectPrimitives(value);
                }
                finally
                {
                    supressSelectPrimitives = false;
                }
            }
        }
    }

    public DeselectOverlayKind DeselectOverlayKind
    {
        get
        {
            return GetDeselectOverlayKind();
        }
        set
        {
            if (!supressDeselectOverlayKind)
            {
                try
                {
                    supressDeselectOverlayKind = true;
                    SetDeselectOverlayKind(value);
                }
                finally
                {
                    supressDeselectOverlayKind = false;
                }
            }
        }
    }

    #endregion
}
