/*
 * Presents an editable property panel for PCB vias built from pad/via templates, for one or more
 * selected data objects. Getters read from the base class's accumulated values and setters send
 * edits there as cumulative changes, so nothing reaches the data objects until
 * ApplyCumulativeChanges runs. When changes pile up outside dialog mode, a pending-changes
 * notification with Apply and Cancel commands appears. Apply swaps it for a short "Applying..."
 * message, commits, then clears the panel. Layer diameters come from the first data object for the
 * current Mode, and edits inside those wrappers are turned into per-layer change descriptors.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using RT_PCB;
using System.Windows;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbViaTemplateBasedViewModel : PcbNetPrimitiveViewModel
{
    #region Constants

    /// <summary>
    /// Matched together with "Net" in GetPropertyPossibleValues and
    /// GetEmptySelectionForExternalListProperty, so both properties share the same net list and the
    /// same empty choice.
    /// </summary>
    private const string TemplateViaNetPropertyName = "TemplateViaNet";

    #endregion Constants

    public PcbViaTemplateBasedViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService) : base (navigationPcbService, settingsService)
    {
        // These subscriptions connect wrapper edits and change accumulation to this view model;
        // both handlers are instance methods, so they stay attached for the view model's lifetime.
        WrapperPropertyChange += ViewModelWrapperPropertyChangeHandler;
        CumulativeChangesEvent += ViewModelCumulativeChangeHandler;
    }

    #region ApplyChanges

    /// <summary>
    /// Backs NotificationMessages, and its count also acts as a gate: the pending-changes prompt is
    /// only added while the collection is empty, so at most one such prompt is shown. It is cleared
    /// when an apply starts, after it ends, and on every reload.
    /// </summary>
    private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = [];

    public ICommand ApplyChangesCommand
    {
        get
        {
            // Created once and cached; its canExecute always returns true, so Apply is enabled
            // whenever the notification shows it.
            return applyChangesCommand ??= new RelayCommand(async (object parameter) =>
                    {
                        await ApplyChangesAsync();
                    },
                    p =>
                    {
                        return true;
                    },
                    "ApplyChangesCommand",
                    this);
        }
    }

    private async Task ApplyChangesAsync()
    {
        try
        {
            notificationMessages.Clear();
            // Replacing the prompt with "Applying..." and waiting 200 ms gives the panel time to
            // show progress before the possibly slow apply runs. While this message is present the
            // collection is not empty, so a CumulativeChangesEvent raised during the apply will
            // not add a new prompt.
            await ReplaceNotificationCommand(NotificationMessageType.Form, "Applying...", 200);
            ApplyCumulativeChanges(this);
        }
        finally
        {
            // The finally block empties the panel even when the apply throws, so the next change
            // can post a fresh prompt.
            notificationMessages.Clear();
        }
    }

    private void ViewModelCumulativeChangeHandler(object sender, CumulativeChangesEventArgs e)
    {
        // All three conditions must hold: dialog mode never shows the prompt, there must be
        // something to apply, and an existing message (a prompt or "Applying...") blocks adding a
        // duplicate.
        if (!IsDialogMode && HasAccumulatedChanges() && notificationMessages.Count == 0)
        {
            var commands = new Dictionary<string, ICommand>
            {
                { "Apply", ApplyChangesCommand },
                { "Cancel", CancelCumulativeChangesCommand }
            };

            notificationMessages.Add(new PanelNotificationMessage(NotificationMessageType.Form, "Changes pending. Apply?", commands));
        }
        // Raised in every case, not only when a message was added, so the panel also updates after
        // the collection was emptied elsewhere.
        OnPropertyChanged(nameof(HaveNotifications));
        OnPropertyChanged(nameof(NotificationMessages));
    }

    private async Task ReplaceNotificationCommand(NotificationMessageType messageType, string message, int awaitTime)
    {
        notificationMessages.Clear();
        // The message has no commands attached, so the panel shows no buttons while it is
        // displayed.
        notificationMessages.Add(new PanelNotificationMessage(messageType, message));
        OnPropertyChanged(nameof(NotificationMessages));
        // awaitTime is in milliseconds; the caller resumes only after the delay has passed.
        await Task.Delay(awaitTime);
    }

    #endregion ApplyChanges

    #region ShowHideTabs

    /// <summary>
    /// Derived from Mode, so SetMode raises a change for this property as well.
    /// </summary>
    public bool IsSimpleMode => Mode == TPadMode.ePadMode_Simple;

    #endregion ShowHideTabs

    #region ActiveSizeAndShape

    [ViewGeneratorIgnore]
    public BaseWrapper ActiveSizeAndShape
    {
        get
        {
            return activeSizeAndShape;
        }
        set
        {
            // Change notification is skipped when the new value equals the current one by Equals,
            // which avoids extra refreshes when a reload picks the same layer wrapper again.
            if (!Equals(activeSizeAndShape, value))
            {
                activeSizeAndShape = value;
                OnPropertyChanged(nameof(ActiveSizeAndShape));
            }
        }
    }
    private BaseWrapper activeSizeAndShape;

    #endregion ActiveSizeAndShape

    #region DrillPair

    public PcbDrillPairInterfaceWrapper DrillPair
    {
        get
        {
            return GetDrillPair();
        }
        set
        {
            // The flag blocks re-entry while SetDrillPair runs, for example when the
            // PropertyChanged or dependent-property update it raises leads a binding to write the
            // property back. Nested writes during that window are dropped.
            if (!supressDrillPair)
            {
                try
                {
                    supressDrillPair = true;
                    SetDrillPair(value);
                }
                finally
                {
                    // Resetting in finally keeps one failed set from leaving the property
                    // permanently locked. Every guarded setter below follows this same pattern
                    // with its own flag.
                    supressDrillPair = false;
                }
            }
        }
    }

    #endregion

    #region SolderMaskExpansionMode
    public TMaskExpansionMode SolderMaskExpansionMode
    {
        get
        {
            return GetSolderMaskExpansionMode();
        }
        set
        {
            if (!supressSolderMaskExpansionMode)
            {
                try
                {
                    supressSolderMaskExpansionMode = true;
                    SetSolderMaskExpansionMode(value);
                }
                finally
                {
                    supressSolderMaskExpansionMode = false;
                }
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> SolderMaskExpansionTop
    {
        get
        {
            return GetSolderMaskExpansionTop();
        }
        set
        {
            if (!supressSolderMaskExpansionTop)
            {
                try
                {
                    supressSolderMaskExpansionTop = true;
                    SetSolderMaskExpansionTop(value);
                }
                finally
                {
                    supressSolderMaskExpansionTop = false;
                }
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> SolderMaskExpansionBottom
    {
        get
        {
            return GetSolderMaskExpansionBottom();
        }
        set
        {
            if (!supressSolderMaskExpansionBottom)
            {
                try
                {
                    supressSolderMaskExpansionBottom = true;
                    SetSolderMaskExpansionBottom(value);
                }
                finally
                {
                    supressSolderMaskExpansionBottom = false;
                }
            }
        }
    }

    private void OnUseSameExpansionsChanging(bool newValue)
    {
        // BeginUpdate and EndUpdate(true) bracket the UseSameExpansions change, so the top/bottom
        // expansion values it may affect are handled as one batch.
        BeginUpdate();
    }

    private void OnUseSameExpansionsChanged()
    {
        EndUpdate(true);
    }

    public bool UseSameExpansions
    {
        get
        {
            return GetUseSameExpansions();
        }
        set
        {
            if (!supressUseSameExpansions)
            {
                // Called before the guarded block and paired with OnUseSameExpansionsChanged after
                // it, so the update bracket encloses the submit, the dependent updates and the
                // notification.
                OnUseSameExpansionsChanging(value);
                try
                {
                    supressUseSameExpansions = true;
                    SetUseSameExpansions(value);
                }
                finally
                {
                    supressUseSameExpansions = false;
                }
                OnUseSameExpansionsChanged();
            }
        }
    }

    public bool SolderMaskExpansionFromHoleEdge
    {
        get
        {
            return GetSolderMaskExpansionFromHoleEdge();
        }
        set
        {
            if (!supressSolderMaskExpansionFromHoleEdge)
            {
                try
                {
                    supressSolderMaskExpansionFromHoleEdge = true;
                    SetSolderMaskExpansionFromHoleEdge(value);
                }
                finally
                {
                    supressSolderMaskExpansionFromHoleEdge = false;
                }
            }
        }
    }
    #endregion

    #region Tented
    /// <summary>
    /// IsTentingBottom and IsTentingTop both carry the display name "Tented".
    /// </summary>
    [DisplayName("Tented")]
    public bool IsTentingBottom
    {
        get
        {
            return GetIsTentingBottom();
        }
        set
        {
            if (!supressIsTentingBottom)
            {
                try
                {
                    supressIsTentingBottom = true;
                    SetIsTentingBottom(value);
                }
                finally
                {
                    supressIsTentingBottom = false;
                }
            }
        }
    }

    [DisplayName("Tented")]
    public bool IsTentingTop
    {
        get
        {
            return GetIsTentingTop();
        }
        set
        {
            if (!supressIsTentingTop)
            {
                try
                {
                    supressIsTentingTop = true;
                    SetIsTentingTop(value);
                }
                finally
                {
                    supressIsTentingTop = false;
                }
            }
        }
    }
    #endregion

    #region PadViaTemplate
    public PcbPadViaTemplateInterfaceWrapper PadViaTemplate
    {
        get
        {
            return GetPadViaTemplate();
        }
        set
        {
            if (!supressPadViaTemplate)
            {
                try
                {
                    supressPadViaTemplate = true;
                    SetPadViaTemplate(value);
                }
                finally
                {
                    supressPadViaTemplate = false;
                }
            }
        }
    }
    #endregion

    #region HolePositiveTolerance
    [DisplayName("Positive Tolerance")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> HolePositiveTolerance
    {
        get
        {
            return GetHolePositiveTolerance();
        }
        set
        {
            if (!supressHolePositiveTolerance)
            {
                try
                {
                    supressHolePositiveTolerance = true;
                    SetHolePositiveTolerance(value);
                }
                finally
                {
                    supressHolePositiveTolerance = false;
                }
            }
        }
    }
    #endregion
    #region HoleNegativeTolerance
    [DisplayName("Negative Tolerance")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> HoleNegativeTolerance
    {
        get
        {
            return GetHoleNegativeTolerance();
        }
        set
        {
            if (!supressHoleNegativeTolerance)
            {
                try
                {
                    supressHoleNegativeTolerance = true;
                    SetHoleNegativeTolerance(value);
                }
                finally
                {
                    supressHoleNegativeTolerance = false;
                }
            }
        }
    }
    #endregion

    #region HoleSize
    [DisplayName("Hole Size")]
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> HoleSize
    {
        get
        {
            return GetHoleSize();
        }
        set
        {
            if (!supressHoleSize)
            {
                try
                {
                    supressHoleSize = true;
                    SetHoleSize(value);
                }
                finally
                {
                    supressHoleSize = false;
                }
            }
        }
    }
    #endregion

    #region Overrides
    public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
    {
        // Supplies the candidate lists for selector properties by name. PadViaTemplate and
        // DrillPair ask only the first data object; if there is none, or it is not of the expected
        // type, the as-cast and null-conditional calls return null. Names not listed here fall
        // through to the base class.
        return prop.Name switch
        {
            "Net" or TemplateViaNetPropertyName => NetList,
            "SolderMaskExpansionMode" => MaskExpansionModePossibleValues,
            "PadViaTemplate" => (DataObjectsInternal?.FirstOrDefault() as PcbPrimitiveDataObject)?.GetPadViaTemplates(PcbPrimitiveDataObject.ViaTemplateFilter),
            "DrillPair" => (DataObjectsInternal?.FirstOrDefault() as PcbViaTemplateBasedDataObject)?.GetDrillPairs(),
            _ => base.GetPropertyPossibleValues(prop),
        };
    }

    protected override object GetEmptySelectionForExternalListProperty(string propertyName)
    {
        // Only the two net properties have an explicit "no net" entry; every other external list
        // property gets null as its empty selection.
        if (propertyName is "Net" or TemplateViaNetPropertyName)
        {
            return new PcbNetInterfaceWrapper(NoNetSelected);
        }
        else
        {
            return null;
        }
    }

    #endregion Overrides

    #region UnlinkFromTemplateCommand

    public ICommand UnlinkFromTemplateCommand
    {
        get
        {
            // canExecute reads IsLinkedToLibrary, so the command is disabled for a selection whose
            // template is not linked to a library.
            return unlinkFromTemplateCommand ??=
                new RelayCommand(UnlinkFromTemplate,
                                   () => IsLinkedToLibrary,
                                   "UnlinkFromTemplateCommand",
                                   this,
                                   null);
        }
    }


    public override void ViewCommandInvoked(string commandName)
    {
        // The base handling runs first. Afterwards, if the unlink command was the one invoked, the
        // linked state is refreshed and canExecute is re-queried so the now-unlinked selection
        // disables the command.
        base.ViewCommandInvoked(commandName);

        if (commandName.Equals("UnlinkFromTemplateCommand"))
        {
            UpdateDependentProperties(nameof(IsLinkedToLibrary));
            unlinkFromTemplateCommand.RaiseCanExecuteChanged();
        }
    }

    public override void SuspendCommands()
    {
        // Null-conditional because the command is only created when UnlinkFromTemplateCommand is
        // first read. Only this command is suspended here; the others are left to the base class.
        unlinkFromTemplateCommand?.Suspend();
        base.SuspendCommands();
    }

    public override void ResumeCommands()
    {
        unlinkFromTemplateCommand?.Resume();
        base.ResumeCommands();
    }

    private void UnlinkFromTemplate()
    {
        // The elapsed time is recorded under the command's name, and the finally block stops the
        // timer even if an unlink throws.
        Stopwatch stopwatch = StartRecordTime();
        try
        {
            // Unlinks each selected object directly, not through cumulative changes, so this takes
            // effect without Apply.
            foreach (PcbViaTemplateBasedDataObject pcbViaTemplateBasedDataObject in DataObjects)
            {
                pcbViaTemplateBasedDataObject.UnlinkFromTemplate();
            }

            // The command changes the link status and may change the pad/via template name.
            // So need to raise the properties below to update the UI:
            OnPropertyChanged(nameof(PadViaTemplate));
        }
        finally
        {
            StopRecordTime(stopwatch, nameof(UnlinkFromTemplateCommand));
        }
    }
    #endregion

    #region RunDrillPairsDialogCommand
    public ICommand RunDrillPairsDialogCommand
    {
        get
        {
            runDrillPairsDialogCommand ??= new RelayCommand(p =>
                {
                    RunDrillPairsDialog();
                },
                p =>
                {
                    return true;
                },
                "RunDrillPairsDialogCommand",
                this);

            return runDrillPairsDialogCommand;
        }
    }

    #endregion

    #region RunLSMDialogCommand

    public ICommand RunLSMDialogCommand
    {
        get
        {
            runLSMDialogCommand ??= new RelayCommand(p =>
                {
                    RunLSMDialog();
                },
                p =>
                {
                    return true;
                },
                "RunLSMDialogCommand",
                this);

            return runLSMDialogCommand;
        }
    }
    #endregion

    #region RunDialogs
    private void RunDrillPairsDialog()
    {
        // The dialog opens for the first data object only. Afterwards the DrillPair choices are
        // reloaded, since the dialog can change which drill pairs exist, and then the whole view
        // model reloads to pick up other edits.
        DataObjects.FirstOrDefault()?.RunDrillPairsDialog();

        UpdatePossibleValues(GetPropertyByName("DrillPair"));

        Reload();
    }

    private void RunLSMDialog()
    {
        // The option string is passed to the dialog exactly as written. This dialog also refreshes
        // the DrillPair list, as the drill-pairs dialog does.
        DataObjects.FirstOrDefault()?.RunLSMDialog("TabIndex=2");

        UpdatePossibleValues(GetPropertyByName("DrillPair"));

        Reload();
    }
    #endregion

    #region LayerDiameters

    public TPadMode Mode
    {
        get
        {
            return GetMode();
        }
        set
        {
            if (!supressMode)
            {
                try
                {
                    supressMode = true;
                    SetMode(value);
                }
                finally
                {
                    supressMode = false;
                }
            }
        }
    }

    public INotifyEnumerator<PcbLayerRadiusWrapper> LayerDiameters
    {
        get
        {
            return GetLayerDiameters();
        }
    }

    private INotifyEnumerator<PcbLayerRadiusWrapper> GetLayerDiameters()
    {
        // LayerDiameters is readonly locally(calculated property).
        // So it doesn't support change accumulation.
        PcbViaTemplateBasedDataObject pcbViaTemplateBasedDataObject = DataObjects?.FirstOrDefault();
        // With no data object the property is null, and OnReload then skips the wrapper
        // notification through its null-conditional call.
        if (pcbViaTemplateBasedDataObject != null)
        {
            // The wrappers depend on the current Mode, so changing Mode means LayerDiameters has
            // to be read again; every read of the property fetches a new enumerator.
            INotifyEnumerator<PcbLayerRadiusWrapper> layerWrapper = pcbViaTemplateBasedDataObject.GetLayerDiameters(Mode);
            // Registers the wrappers under the LayerDiameters name, the same view model property
            // name that ProcessWrapperPropertyChange checks when routing wrapper edits.
            WrapperInspect(nameof(LayerDiameters), layerWrapper);
            return layerWrapper;
        }
        else
        {
            return null;
        }
    }

    private TPadMode GetMode()
    {
        object accumulatedPropertyValue = GetAccumulatedPropertyValue(nameof(Mode));
        // A null accumulated value becomes ePadMode_Simple, so IsSimpleMode is true until a mode
        // has been set.
        if (accumulatedPropertyValue == null)
        {
            return TPadMode.ePadMode_Simple;
        }
        return (TPadMode)accumulatedPropertyValue;
    }

    private void SetMode(TPadMode newValue)
    {
        // Mode goes through accumulation like the other properties but skips
        // UpdateDependentProperties; it raises LayerDiameters and IsSimpleMode itself instead.
        SubmitCumulativeChange(nameof(Mode), newValue);

        OnPropertyChanged(nameof(Mode));
        // The OnPropertyChanged override also raises LayerDiameters whenever Mode is raised, so
        // this event fires twice for one SetMode call.
        OnPropertyChanged(nameof(LayerDiameters));
        OnPropertyChanged(nameof(IsSimpleMode));
    }
    #endregion LayerDiameters

    #region Extended

    public bool IsLinkedToLibrary
    {
        get
        {
            return GetIsLinkedToLibrary();
        }
    }

    private bool GetIsLinkedToLibrary()
    {
        // Evaluates PadViaTemplate, including any pending unapplied choice, against the first data
        // object; with no data objects, or when that call returns null, the result is false.
        return DataObjects?.FirstOrDefault()?.GetIsLinkedToLibrary(PadViaTemplate) ?? false;
    }

    public string PadViaLibraryName
    {
        get
        {
            return DataObjects?.FirstOrDefault()?.GetLibraryName(PadViaTemplate);
        }
    }

    protected override void OnDataObjectsChanged()
    {
        base.OnDataObjectsChanged();
        // Runs after the base class has processed the new selection, so LayerDiameters reads from
        // the new data objects and the first layer wrapper becomes the active one.
        ActiveSizeAndShape = GetActiveSizeAndShape();
    }

    protected override void OnReload()
    {
        // A reload discards any pending-changes prompt; the two property notifications at the end
        // tell the panel about it.
        notificationMessages.Clear();

        // An existing active wrapper is kept across reloads; a new one is only chosen when none is
        // set yet, for example because no data object had layer diameters before.
        if (ActiveSizeAndShape == null)
        {
            ActiveSizeAndShape = GetActiveSizeAndShape();
            // LayerDiameters is computed, not accumulated, so it is marked as defined here rather
            // than through an accumulated value.
            SetValueDefined(nameof(LayerDiameters));
        }
        // Each read of LayerDiameters builds a new enumerator from the first data object, and this
        // call tells its wrappers to refresh what they show.
        LayerDiameters?.NotifyPropertiesChanged();
        base.OnReload();
        OnPropertyChanged(nameof(HaveNotifications));
        OnPropertyChanged(nameof(NotificationMessages));
    }

    protected BaseWrapper GetActiveSizeAndShape()
    {
        // The first layer wrapper in the current Mode, or null when there are no data objects or
        // no layers.
        return LayerDiameters?.FirstOrDefault();
    }

    protected override void OnPropertyChanged(string propertyName)
    {
        base.OnPropertyChanged(propertyName);
        // Any Mode notification, including one raised by the base class, also raises
        // LayerDiameters, because the wrapper list depends on the mode.
        if (string.Equals(propertyName, nameof(Mode)))
        {
            OnPropertyChanged(nameof(LayerDiameters));
        }
    }

    protected override void OnDataObjectsChanging()
    {
        base.OnDataObjectsChanging();
        // Removes the wrapper registration for the outgoing selection, so edits to old layer
        // wrappers stop submitting changes for the new one.
        RemoveWrapperInspect(nameof(LayerDiameters));
    }

    #endregion

    #region WrapperPropertyChange

    private void ViewModelWrapperPropertyChangeHandler(object sender, WrapperPropertyChangeEventArg e)
    {
        ProcessWrapperPropertyChange(e.ViewModelPropertyName, e.Wrapper, e.WrapperPropertyName);
        // Marking the event handled tells the event's source that this view model took care of the
        // edit.
        e.Handled = true;
    }
    public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
    {
        // Only edits from the LayerDiameters wrappers are routed here, and unlike most overrides
        // here this one never calls the base version. Other view model properties, other wrapper
        // types and other wrapper property names are ignored.
        if (string.Equals(viewModelPropertyName, nameof(LayerDiameters)))
        {
            PcbLayerRadiusWrapper pcbLayerRadiusWrapper = wrapper as PcbLayerRadiusWrapper;
            if (pcbLayerRadiusWrapper != null)
            {
                switch (wrapperPropertyName)
                {
                    // Each edit becomes a descriptor that wraps the edited layer wrapper, so a
                    // change on one layer is accumulated and applied like a property change.
                    case "Radius":
                        SubmitCumulativeChange(new ChangeRadiusOnLayerAccumulableCommandDescriptor(pcbLayerRadiusWrapper));
                        break;
                    case "ThermalReliefData":
                        SubmitCumulativeChange(new ChangeThermalReliefDataOnLayerAccumulableCommandDescriptor(pcbLayerRadiusWrapper));
                        break;
                    default:
                        break;
                }
            }
        }
    }

    #endregion

    #region UseNotificationsPanel

    [ViewGeneratorIgnore]
    public override bool UseNotificationsPanel => true;

    /// <summary>
    /// True when at least one message, either the pending prompt or "Applying...", is in the
    /// collection.
    /// </summary>
    public override bool HaveNotifications => NotificationMessages.Any();

    public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

    #endregion UseNotificationsPanel

    #region Fields

    private ICommand applyChangesCommand;
    private RelayCommand unlinkFromTemplateCommand;
    private RelayCommand runDrillPairsDialogCommand;
    private RelayCommand runLSMDialogCommand;
    private bool supressMode;
    private bool supressDrillPair;
    private bool supressSolderMaskExpansionMode;
    private bool supressSolderMaskExpansionTop;
    private bool supressSolderMaskExpansionBottom;
    private bool supressUseSameExpansions;
    private bool supressSolderMaskExpansionFromHoleEdge;
    private bool supressIsTentingBottom;
    private bool supressIsTentingTop;
    private bool supressPadViaTemplate;
    private bool supressHolePositiveTolerance;
    private bool supressHoleNegativeTolerance;
    private bool supressHoleSize;

    #endregion

    #region DataObjects

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(PcbViaTemplateBasedDataObject);

    [ViewGeneratorIgnore]
    public IEnumerable<PcbViaTemplateBasedDataObject> DataObjects
    {
        get
        {
            // Cast is lazy: an element that is not a PcbViaTemplateBasedDataObject throws
            // InvalidCastException only when enumeration reaches it, not here.
            return DataObjectsInternal?.Cast<PcbViaTemplateBasedDataObject>();
        }
        set
        {
            // Assigning the same collection instance again does nothing and raises no change
            // notification.
            if (ReferenceEquals(DataObjectsInternal, value))
            {
                return;
            }
            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        get
        {
            return "Via Shielding";
        }
    }
    #endregion DataObjects

    #region Property Accessors

    private PcbDrillPairInterfaceWrapper GetDrillPair()
    {
        // Each getter in this region returns the type's default (null or false) when there is no
        // selection, and otherwise reads the accumulated value, which includes pending unapplied
        // edits.
        if (DataObjectsInternal == null)
            return null;

        // The cast expects the accumulated value to be a PcbDrillPairInterfaceWrapper or null.
        return (PcbDrillPairInterfaceWrapper)GetAccumulatedPropertyValue(nameof(DrillPair));
    }
    private void SetDrillPair(PcbDrillPairInterfaceWrapper newValue)
    {
        SubmitCumulativeChange(nameof(DrillPair), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(DrillPair));

        OnPropertyChanged(nameof(DrillPair));
    }
    private TMaskExpansionMode GetSolderMaskExpansionMode()
    {
        if (DataObjectsInternal == null)
            return default(TMaskExpansionMode);

        // The unboxing cast needs a non-null boxed TMaskExpansionMode once data objects are
        // present.
        return (TMaskExpansionMode)GetAccumulatedPropertyValue("SolderMaskExpansionMode");
    }
    private void SetSolderMaskExpansionMode(TMaskExpansionMode newValue)
    {
        SubmitCumulativeChange(nameof(SolderMaskExpansionMode), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(SolderMaskExpansionMode));

        OnPropertyChanged(nameof(SolderMaskExpansionMode));
    }
    private SmartNumericValue<int> GetSolderMaskExpansionTop()
    {
        if (DataObjectsInternal == null)
            return null;

        object accumulatedPropertyValue = GetAccumulatedPropertyValue(nameof(SolderMaskExpansionTop));
        // The accumulated value is either a SmartNumericValue<int> or a boxed int; a boxed int
        // such as 254 is unboxed and converted from int to SmartNumericValue<int>. A null value
        // fails the int unboxing.
        return (accumulatedPropertyValue is SmartNumericValue<int> smartNumericValue) ? smartNumericValue : (int)accumulatedPropertyValue;
    }
    private void SetSolderMaskExpansionTop(SmartNumericValue<int> newValue)
    {
        SubmitCumulativeChange(nameof(SolderMaskExpansionTop), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(SolderMaskExpansionTop));

        OnPropertyChanged(nameof(SolderMaskExpansionTop));
    }
    private SmartNumericValue<int> GetSolderMaskExpansionBottom()
    {
        if (DataObjectsInternal == null)
            return null;

        object accumulatedPropertyValue = GetAccumulatedPropertyValue("SolderMaskExpansionBottom");
        // Same conversion as the top expansion: a SmartNumericValue<int> is returned as is, and a
        // boxed int is unboxed and converted.
        return (accumulatedPropertyValue is SmartNumericValue<int> smartNumericValue) ? smartNumericValue : (int)accumulatedPropertyValue;
    }
    private void SetSolderMaskExpansionBottom(SmartNumericValue<int> newValue)
    {
        SubmitCumulativeChange(nameof(SolderMaskExpansionBottom), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(SolderMaskExpansionBottom));

        OnPropertyChanged(nameof(SolderMaskExpansionBottom));
    }
    private bool GetUseSameExpansions()
    {
        if (DataObjectsInternal == null)
            return false;

        // The bool unboxing needs a non-null accumulated value once data objects are present; this
        // holds for each bool getter below as well.
        return (bool)GetAccumulatedPropertyValue(nameof(UseSameExpansions));
    }
    private void SetUseSameExpansions(bool newValue)
    {
        SubmitCumulativeChange(nameof(UseSameExpansions), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(UseSameExpansions));

        OnPropertyChanged(nameof(UseSameExpansions));
    }
    private bool GetSolderMaskExpansionFromHoleEdge()
    {
        if (DataObjectsInternal == null)
            return false;

        return (bool)GetAccumulatedPropertyValue(nameof(SolderMaskExpansionFromHoleEdge));
    }
    private void SetSolderMaskExpansionFromHoleEdge(bool newValue)
    {
        SubmitCumulativeChange(nameof(SolderMaskExpansionFromHoleEdge), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(SolderMaskExpansionFromHoleEdge));

        OnPropertyChanged(nameof(SolderMaskExpansionFromHoleEdge));
    }
    private bool GetIsTentingBottom()
    {
        if (DataObjectsInternal == null)
            return false;

        return (bool)GetAccumulatedPropertyValue(nameof(IsTentingBottom));
    }
    private void SetIsTentingBottom(bool newValue)
    {
        SubmitCumulativeChange(nameof(IsTentingBottom), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(IsTentingBottom));

        OnPropertyChanged(nameof(IsTentingBottom));
    }
    private bool GetIsTentingTop()
    {
        if (DataObjectsInternal == null)
            return false;

        return (bool)GetAccumulatedPropertyValue(nameof(IsTentingTop));
    }
    private void SetIsTentingTop(bool newValue)
    {
        SubmitCumulativeChange(nameof(IsTentingTop), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(IsTentingTop));

        OnPropertyChanged(nameof(IsTentingTop));
    }
    private PcbPadViaTemplateInterfaceWrapper GetPadViaTemplate()
    {
        if (DataObjectsInternal == null)
            return null;

        return (PcbPadViaTemplateInterfaceWrapper)GetAccumulatedPropertyValue(nameof(PadViaTemplate));
    }
    private void SetPadViaTemplate(PcbPadViaTemplateInterfaceWrapper newValue)
    {
        SubmitCumulativeChange(nameof(PadViaTemplate), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(PadViaTemplate));

        OnPropertyChanged(nameof(PadViaTemplate));
    }
    private SmartNumericValue<int> GetHolePositiveTolerance()
    {
        if (DataObjectsInternal == null)
            return null;

        object accumulatedPropertyValue = GetAccumulatedPropertyValue(nameof(HolePositiveTolerance));
        // Tolerance values may also arrive as a SmartNumericValue<int> or as a plain boxed int,
        // and both are returned as a SmartNumericValue<int>.
        return (accumulatedPropertyValue is SmartNumericValue<int> smartNumericValue) ? smartNumericValue : (int)accumulatedPropertyValue;
    }
    private void SetHolePositiveTolerance(SmartNumericValue<int> newValue)
    {
        SubmitCumulativeChange(nameof(HolePositiveTolerance), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(HolePositiveTolerance));

        OnPropertyChanged(nameof(HolePositiveTolerance));
    }
    private SmartNumericValue<int> GetHoleNegativeTolerance()
    {
        if (DataObjectsInternal == null)
            return null;

        object accumulatedPropertyValue = GetAccumulatedPropertyValue(nameof(HoleNegativeTolerance));
        return (accumulatedPropertyValue is SmartNumericValue<int> smartNumericValue) ? smartNumericValue : (int)accumulatedPropertyValue;
    }
    private void SetHoleNegativeTolerance(SmartNumericValue<int> newValue)
    {
        SubmitCumulativeChange(nameof(HoleNegativeTolerance), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(HoleNegativeTolerance));

        OnPropertyChanged(nameof(HoleNegativeTolerance));
    }
    private SmartNumericValue<int> GetHoleSize()
    {
        if (DataObjectsInternal == null)
            return null;

        object accumulatedPropertyValue = GetAccumulatedPropertyValue(nameof(HoleSize));
        // Hole size uses the same two-form conversion, so a boxed int from the data objects and a
        // SmartNumericValue<int> left by an earlier set both come back the same way.
        return (accumulatedPropertyValue is SmartNumericValue<int> smartNumericValue) ? smartNumericValue : (int)accumulatedPropertyValue;
    }
    private void SetHoleSize(SmartNumericValue<int> newValue)
    {
        SubmitCumulativeChange(nameof(HoleSize), newValue);

        // In case other properties that depend on this one changed:
        UpdateDependentProperties(nameof(HoleSize));

        OnPropertyChanged(nameof(HoleSize));
    }

    #endregion

}
