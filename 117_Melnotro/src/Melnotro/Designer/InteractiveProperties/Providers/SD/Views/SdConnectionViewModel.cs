/*
 * Serves as the property-panel view model for one or more system-design connection data objects.
 * It exposes their shared values (source, line style, colour, dash preset and connection type),
 * along with the entry, net-group and net collections and the commands that edit them. Scalar
 * properties read and write through the base class's per-name data-object accessors, and each
 * setter has a flag that stops re-entrant sets. The wrapper collections are built lazily and
 * dropped on reload. Editing commands go to the first data object, while net and net-group
 * selection is kept here and kept consistent by the two selection setters.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using Microsoft.Win32;
using Rt_SystemDesign;
using RT_SystemDesign.ECO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views;

#nullable enable
[WarmUp]
public class SdConnectionViewModel : SdParametrizedViewModel
{
    /// <summary>
    /// Lazily built wrapper caches. Null means the collection is rebuilt from the base class on its
    /// next read, and the reload methods rely on this to discard stale wrappers.
    /// </summary>
    private ViewModelWrapperCollection<SdConnectionEntryWrapper>? connectionEntries;
    private ViewModelWrapperCollection<SdConnectionNetGroupWrapper>? connectionNetGroups;
    private ViewModelWrapperCollection<SdConnectionNetWrapper>? connectionNets;
    private SdConnectionEntryWrapper? selectedEntry;
    private SdConnectionNetWrapper? selectedNet;
    private ICommand? selectSourceFromFileCommand;
    private ICommand? selectHarnessSourceFromFileCommand;
    private ICommand? addWireCommand;
    private ICommand? removeWireCommand;
    private ICommand? addEntryCommand;
    private ICommand? removeEntryCommand;
    private ICommand? addHarnessConnectionCommand;
    private ICommand? addHarnessNetCommand;
    private ICommand? addHarnessGroupCommand;
    private ICommand? removeHarnessConnectionCommand;
    private ICommand? addCableConnectionCommand;
    private ICommand? removeCableConnectionCommand;
    /// <summary>
    /// Re-entrancy flags, one per guarded setter. Each is true only while that setter's write and
    /// change notification are running, so a nested set of the same property during that time is
    /// ignored.
    /// </summary>
    private bool supressSource;
    private bool supressLineStyle;
    private bool supressSelectedConnectionType;
    private bool supressLineColor;
    private bool supressDashPatternPresetId;

    public SdConnectionViewModel()
    {
    }

    #region View model Methods

    /// <summary>
    /// Runs in this order: the collections are rebuilt first, then the base reload runs, and the
    /// designator-lock dependents are refreshed last.
    /// </summary>
    protected override void OnReload()
    {
        ReloadEntries();
        ReloadNets();
        base.OnReload();
        UpdateDependentProperties(nameof(DesignatorLockPropertyValue));
    }

    private void ReloadEntries()
    {
        // Clearing the cache makes the next property read call GetWrapperCollection again, so the
        // notification goes out on the fresh collection.
        connectionEntries = null;
        ConnectionEntries.NotifyPropertiesChanged();
    }

    private void ReloadNets()
    {
        // Groups are rebuilt before nets, each by dropping its cache and reading the property
        // back.
        connectionNetGroups = null;
        ConnectionNetGroups.NotifyPropertiesChanged();
        connectionNets = null;
        ConnectionNets.NotifyPropertiesChanged();
    }

    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // Returns a new list on each call.
        return new List<Type>
        {
            typeof(IsVisibleEnableBehavior),
            typeof(SdIsLinkedPropertyEditableBehavior),
            typeof(SdParametrizedBehavior),
            typeof(SdIsReadOnlyBehavior)
        };
    }

    #endregion

    #region View model properties

    #region Source Properties

    /// <summary>
    /// Shared zero-length array used as the "no sources" value. Sources compares against it without
    /// allocating.
    /// </summary>
    private static readonly string[] EmptySource = new string[0];

    public override string DataObjectTypeDisplayName => GetTitle();

    /// <summary>
    /// The checks run in a fixed order, and the first one that every object satisfies picks the
    /// title. A non-null but empty sequence passes the first All check and, since its count is 0,
    /// yields "Harness". Opposite-pair and same-pair are tested separately, so a mix of the two
    /// falls through to "Connections". For example, three cables give "Cable " + "s".
    /// </summary>
    private string GetTitle()
    {
        if (DataObjects == null)
            return string.Empty;

        const string harness = "Harness";
        const string cable = "Cable ";
        const string wire = "Wire";
        const string direct = "Direct ";

        // The plural suffix depends only on whether there is more than one object.
        if (DataObjects.All(i => i.SelectedConnectionType == TSdConnectionType.eConnectionHarness))
            return harness + (DataObjects.Count() > 1 ? "es" : "");

        if (DataObjects.All(i => i.SelectedConnectionType == TSdConnectionType.eConnectionCable))
            return cable + (DataObjects.Count() > 1 ? "s" : "");

        if (DataObjects.All(i => i.SelectedConnectionType == TSdConnectionType.eConnectionOppositePair) ||
            DataObjects.All(i => i.SelectedConnectionType == TSdConnectionType.eConnectionSamePair))
            return wire + (DataObjects.Count() > 1 ? "s" : "");

        if (DataObjects.All(i => i.SelectedConnectionType == TSdConnectionType.eConnectionDirect))
            return direct + (DataObjects.Count() > 1 ? "Connections" : "Connection");

        return "Connections";
    }

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SdConnectionDataObject);

    [ViewGeneratorIgnore]
    public IEnumerable<SdConnectionDataObject>? DataObjects
    {
        // Reads cast the untyped base storage lazily on each access. Because of this, any element
        // that is not an SdConnectionDataObject fails only when it is enumerated.
        get => DataObjectsInternal?.Cast<SdConnectionDataObject>();
        set
        {
            // Assigning the same instance raises no change notification.
            if (ReferenceEquals(DataObjectsInternal, value))
                return;

            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    [DisplayName("Source")]
    [HiddenWhenPlacing]
    [HiddenForMultiselection]
    public string? Source
    {
        get => GetSource();
        set
        {
            // Ignores a nested write of Source made while SetSource is still writing or notifying.
            // The finally block clears the flag even if the write throws.
            if (supressSource)
                return;

            try
            {
                supressSource = true;
                SetSource(value);
            }
            finally
            {
                supressSource = false;
            }
        }
    }

    [DisplayName("LineStyle")]
    public LineStyle LineStyle
    {
        get => GetLineStyle();
        set
        {
            if (supressLineStyle)
                return;

            try
            {
                supressLineStyle = true;
                SetLineStyle(value);
            }
            finally
            {
                supressLineStyle = false;
            }
        }
    }

    [DisplayName("ConnectionType")]
    [HiddenWhenPlacing]
    [HiddenForMultiselection]
    public TSdConnectionType SelectedConnectionType
    {
        get => GetSelectedConnectionType();
        set
        {
            if (supressSelectedConnectionType)
                return;

            try
            {
                supressSelectedConnectionType = true;
                SetSelectedConnectionType(value);
            }
            finally
            {
                supressSelectedConnectionType = false;
            }
        }
    }

    [DisplayName("LineColor")]
    public uint LineColor
    {
        get => GetLineColor();
        set
        {
            if (supressLineColor)
                return;

            try
            {
                supressLineColor = true;
                SetLineColor(value);
            }
            finally
            {
                supressLineColor = false;
            }
        }
    }

    [DisplayName("DashPatternPresetId")]
    public object? DashPatternPresetId
    {
        get => GetDashPatternPresetId();
        set
        {
            if (supressDashPatternPresetId)
                return;

            try
            {
                supressDashPatternPresetId = true;
                SetDashPatternPresetId(value);
            }
            finally
            {
                supressDashPatternPresetId = false;
            }
        }
    }
    #endregion

    #region Getters and Setters

    /// <summary>
    /// Returns null when there are no data objects. Otherwise the base class supplies the value
    /// stored under the property name.
    /// </summary>
    private string? GetSource()
    {
        if (DataObjectsInternal == null)
            return default;

        return (string?)GetDataObjectPropertyValue(nameof(Source));
    }

    /// <summary>
    /// Writes to the data objects before raising the change, so handlers read the new value.
    /// </summary>
    private void SetSource(string? newValue)
    {
        SetDataObjectPropertyValue(nameof(Source), newValue);
        OnPropertyChanged(nameof(Source));
    }

    /// <summary>
    /// Falls back to the enum's default when nothing is loaded. Otherwise it unboxes whatever the
    /// base accessor returns for this name.
    /// </summary>
    private LineStyle GetLineStyle()
    {
        if (DataObjectsInternal == null)
            return default;

        return (LineStyle)GetDataObjectPropertyValue(nameof(LineStyle));
    }

    private void SetLineStyle(LineStyle newValue)
    {
        SetDataObjectPropertyValue(nameof(LineStyle), newValue);
        OnPropertyChanged(nameof(LineStyle));
    }

    /// <summary>
    /// Same pattern as the other getters. The default returned when nothing is loaded is the enum's
    /// zero value, not a chosen type.
    /// </summary>
    private TSdConnectionType GetSelectedConnectionType()
    {
        if (DataObjectsInternal == null)
            return default;

        return (TSdConnectionType)GetDataObjectPropertyValue(nameof(SelectedConnectionType));
    }

    private void SetSelectedConnectionType(TSdConnectionType newValue)
    {
        SetDataObjectPropertyValue(nameof(SelectedConnectionType), newValue);
        OnPropertyChanged(nameof(SelectedConnectionType));
    }

    /// <summary>
    /// The colour is unboxed directly as uint, so the stored value must be boxed as exactly that
    /// type.
    /// </summary>
    private uint GetLineColor()
    {
        if (DataObjectsInternal == null)
            return default;

        return (uint)GetDataObjectPropertyValue(nameof(LineColor));
    }

    private void SetLineColor(uint newValue)
    {
        SetDataObjectPropertyValue(nameof(LineColor), newValue);
        OnPropertyChanged(nameof(LineColor));
    }

    /// <summary>
    /// The preset id stays untyped, and null is returned both when nothing is loaded and when the
    /// base accessor yields null.
    /// </summary>
    private object? GetDashPatternPresetId()
    {
        if (DataObjectsInternal == null)
            return null;

        return GetDataObjectPropertyValue(nameof(DashPatternPresetId));
    }

    private void SetDashPatternPresetId(object? newValue)
    {
        SetDataObjectPropertyValue(nameof(DashPatternPresetId), newValue);
        OnPropertyChanged(nameof(DashPatternPresetId));
    }

    #endregion

    #region Connection

    /// <summary>
    /// Built on first read from the base class's wrapper source for this name and cached until
    /// ReloadEntries clears it.
    /// </summary>
    [HiddenForMultiselection]
    public ViewModelWrapperCollection<SdConnectionEntryWrapper> ConnectionEntries => connectionEntries ??= GetWrapperCollection<SdConnectionEntryWrapper>(nameof(ConnectionEntries));
    /// <summary>
    /// Alias of Source for the harness view. Writes go through Source's guarded setter and then
    /// also raise HarnessSource.
    /// </summary>
    public string HarnessSource
    {
        get => Source;
        set
        {
            Source = value;
            OnPropertyChanged(nameof(HarnessSource));
        }
    }
    public IEnumerable<string> HarnessSources => Sources;
    /// <summary>
    /// Forwards a changed selection to the first data object before notifying. Setting the same
    /// reference does nothing.
    /// </summary>
    public SdConnectionEntryWrapper? SelectedEntry
    {
        get => selectedEntry;
        set
        {
            if (value != selectedEntry)
            {
                selectedEntry = value;
                DataObject?.SetSelectedEntry(selectedEntry);
                OnPropertyChanged(nameof(SelectedEntry));
            }
        }
    }

    /// <summary>
    /// Starts in group mode. It only changes through AddHarnessNet, and the mode then stays in
    /// place for later AddHarnessConnection calls and the button caption.
    /// </summary>
    private bool isGroupAdding = true;
    /// <summary>
    /// Computed once and cached. It lists every connection type except the unknown value.
    /// </summary>
    public TSdConnectionType[] ConnectionTypes => connectionTypes ??= EnumValues.GetExcept(TSdConnectionType.eConnectionUnknown);

    /// <summary>
    /// This and the visibility flags below look only at the first data object's type.
    /// </summary>
    public bool IsConnectionEntriesVisible =>
        DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionHarness ||
        DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionCable;

    /// <summary>
    /// Needs both the feature switch and a harness-type first object.
    /// </summary>
    public bool IsHarnessSourceVisible => SystemDesignFeaturesHelper.IsHarnessSourceEnabled() && DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionHarness;

    public bool IsSourceVisible => DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionHarness;

    /// <summary>
    /// Shows 0 when nothing is loaded.
    /// </summary>
    public int NumberOfConnections => DataObject?.NumberOfConnections ?? 0;

    public string AddHarnessDescription => isGroupAdding ? "Add Group" : "Add Connection";

    /// <summary>
    /// Created once and always enabled. Execution opens the file dialog in SelectSourceFromFile.
    /// </summary>
    public ICommand SelectSourceFromFileCommand => selectSourceFromFileCommand ??=
        new RelayCommand(
            _ =>
            {
                SelectSourceFromFile();
            },
            _ => true,
            nameof(SelectSourceFromFileCommand),
            this
        );

    /// <summary>
    /// Always enabled here. The feature switch is checked inside SelectHarnessSourceFromFile
    /// instead.
    /// </summary>
    public ICommand SelectHarnessSourceFromFileCommand => selectHarnessSourceFromFileCommand ??=
        new RelayCommand(
            _ =>
            {
                SelectHarnessSourceFromFile();
            },
            _ => true,
            nameof(SelectHarnessSourceFromFileCommand),
            this
        );

    public ICommand AddWireCommand => addWireCommand ??= new RelayCommand(AddWire, CanAddWire, nameof(AddWireCommand), this);

    private void AddWire(object? obj)
    {
        DataObject.AddWire();
    }

    /// <summary>
    /// Disabled when no data object is loaded. Otherwise the data object decides.
    /// </summary>
    private bool CanAddWire(object? obj)
    {
        return DataObject?.CanAddWire() ?? false;
    }

    public ICommand RemoveWireCommand => removeWireCommand ??= new RelayCommand(RemoveWire, CanRemoveWire, nameof(RemoveWireCommand), this);

    /// <summary>
    /// Needs a selected net and a non-empty net collection. Reading ConnectionNets here can build
    /// that collection.
    /// </summary>
    private bool CanRemoveWire(object? param)
    {
        return SelectedNet != null && ConnectionNets.Count > 0;
    }

    private void RemoveWire(object? obj)
    {
        DataObject.RemoveWire(selectedNet);
    }

    /// <summary>
    /// Its can-execute reads CanAddHarnessConnection each time, so it follows the current adding
    /// mode.
    /// </summary>
    public ICommand AddHarnessConnectionCommand => addHarnessConnectionCommand ??= new RelayCommand(AddHarnessConnection, _ => CanAddHarnessConnection, nameof(AddHarnessConnectionCommand), this);

    /// <summary>
    /// In group mode adding is always allowed. In net mode it needs no groups at all or a selected
    /// group.
    /// </summary>
    public bool CanAddHarnessConnection => isGroupAdding || CanAddHarnessNet();

    /// <summary>
    /// Raises the caption change first, so the button text reflects the mode AddHarnessNet just
    /// set. The action then branches on that mode.
    /// </summary>
    private void AddHarnessConnection(object? obj)
    {
        OnPropertyChanged(nameof(AddHarnessDescription));

        if (isGroupAdding)
        {
            DataObject?.AddGroup();
            return;
        }

        AddNetConnection();
    }

    /// <summary>
    /// Same lazy-create pattern as the other commands, written with an explicit assignment.
    /// </summary>
    public ICommand AddCableConnectionCommand => addCableConnectionCommand ?? (addCableConnectionCommand = new RelayCommand(p =>
    {
        AddNetConnection();

    }, p => CanAddCableConnection(), nameof(AddCableConnectionCommand), this));

    private SdConnectionNetGroupWrapper? selectedNetGroup;

    /// <summary>
    /// Cable nets are always added under a group, so a selected group is required.
    /// </summary>
    private bool CanAddCableConnection()
    {
        return SelectedNetGroup != null;
    }


    /// <summary>
    /// Records each group's expanded state in collection order and forces the selected group open.
    /// The net is then added to the selected group's Id, or to 0 when there are no groups or none
    /// is selected, and the states are put back by position. For example, with groups A, B, C
    /// expanded as false, true, false and A selected, A is expanded, the snapshot is true, true,
    /// false, and after AddNet the first three groups get those values.
    /// </summary>
    private void AddNetConnection()
    {
        var showDetail = new List<bool>();
        var groupId = 0;

        foreach (var netGroupWrapper in ConnectionNetGroups)
        {
            if (SelectedNetGroup != null && netGroupWrapper == SelectedNetGroup)
            {
                showDetail.Add(true);

                var current = SelectedNetGroup;


                SelectedNetGroup.ShowDetail = true;
                // The field already holds this group, so the setter's inequality check makes this
                // assignment a no-op.
                SelectedNetGroup = current;
            }
            else
            {
                showDetail.Add(netGroupWrapper.ShowDetail);
            }
        }

        if (ConnectionNetGroups.Count > 0 && SelectedNetGroup != null)
            groupId = SelectedNetGroup.Id;

        DataObject?.AddNet(groupId);
        // Restoration is by index. If AddNet changed the group order, the states land on different
        // groups, and any groups past the snapshot's length keep their own state.
        if (showDetail.Count > 0)
        {
            int i = 0;
            foreach (var netGroupWrapper in ConnectionNetGroups)
            {
                if (i < showDetail.Count)
                {
                    netGroupWrapper.ShowDetail = showDetail[i++];
                }
                else
                {
                    break;
                }
            }

            OnPropertyChanged(nameof(DataObjects));
            OnPropertyChanged(nameof(ConnectionNetGroups));
            OnPropertyChanged(nameof(ConnectionNets));
        }
        else
        {
            // Reached when there were no groups before adding. It assumes AddNet(0) produced at
            // least one group, expands the first group and selects it.
            var newGroup = ConnectionNetGroups[0];
            newGroup.ShowDetail = true;
            SelectedNetGroup = newGroup;
            OnPropertyChanged(nameof(DataObjects));
            OnPropertyChanged(nameof(ConnectionNetGroups));
            OnPropertyChanged(nameof(ConnectionNets));
        }
    }

    public ICommand RemoveCableConnectionCommand => removeCableConnectionCommand ??= new RelayCommand(p =>
    {
        RemoveCableConnection();
    }, p => CanRemoveCableConnection, nameof(RemoveCableConnectionCommand), this);

    /// <summary>
    /// Only the net selection matters, whatever group is selected.
    /// </summary>
    private bool CanRemoveCableConnection => SelectedNet != null;

    private void RemoveCableConnection()
    {
        // The net is identified by its physical connection id.
        DataObject?.RemoveNet(SelectedNet.PhysicalConnectionId);
    }
    public ICommand AddHarnessNetCommand => addHarnessNetCommand ??= new RelayCommand(p =>
    {
        AddHarnessNet(false);
    }, p => CanAddHarnessNet(), nameof(AddHarnessNetCommand), this);

    /// <summary>
    /// Equivalent to "no groups, or some group selected". The Count &gt; 0 test is implied by the
    /// first operand being false.
    /// </summary>
    private bool CanAddHarnessNet()
    {
        return ConnectionNetGroups.Count == 0 || (ConnectionNetGroups.Count > 0 && SelectedNetGroup != null);
    }

    public ICommand AddHarnessGroupCommand => addHarnessGroupCommand ??= new RelayCommand(p =>
    {
        AddHarnessNet(true);
    }, p => true, nameof(AddHarnessGroupCommand), this);

    /// <summary>
    /// Stores the mode before delegating, so AddHarnessConnection branches on it and notifies its
    /// caption.
    /// </summary>
    private void AddHarnessNet(bool group)
    {
        isGroupAdding = group;
        AddHarnessConnection(null);
    }
    public ICommand RemoveHarnessConnectionCommand => removeHarnessConnectionCommand ??= new RelayCommand(RemoveHarnessConnection, p => CanRemoveHarnessConnection, nameof(RemoveHarnessConnectionCommand), this);

    /// <summary>
    /// Enabled with either selection. Removal itself still needs a selected group, which selecting
    /// a net normally supplies through the net's Group.
    /// </summary>
    private bool CanRemoveHarnessConnection => SelectedNet != null || SelectedNetGroup != null;
    
    /// <summary>
    /// With no net selected, the whole selected group is removed. Otherwise only the selected net
    /// is removed and the group stays selected.
    /// </summary>
    private void RemoveHarnessConnection(object? obj)
    {
        if (SelectedNetGroup != null)
        {
            if (SelectedNet == null)
            {
                DataObject?.RemoveNetGroup(SelectedNetGroup.Id);
                // Clears the backing field directly, since the setter would only clear SelectedNet
                // again, and then raises the affected names by hand.
                selectedNetGroup = null;
                OnPropertyChanged(nameof(SelectedNet));
                OnPropertyChanged(nameof(SelectedNetGroup));
                OnPropertyChanged(nameof(ConnectionNets));
                OnPropertyChanged(nameof(ConnectionNetGroups));
            }
            else
            {
                DataObject?.RemoveNet(SelectedNet.PhysicalConnectionId);
                // The setter already raises SelectedNet, and it is raised once more below together
                // with the net list.
                SelectedNet = null;
                OnPropertyChanged(nameof(SelectedNet));
                OnPropertyChanged(nameof(ConnectionNets));
            }
        }
    }

    private ICommand? crossProbeHarnessConnectionCommand;

    /// <summary>
    /// Cross-probes the selected harness connection.
    /// </summary>
    public ICommand? CrossProbeHarnessConnectionCommand => SystemDesignFeaturesHelper.IsHarnessSourceEnabled() ? crossProbeHarnessConnectionCommand ??= new SimpleCommand(
        () => CrossProbeHarnessConnection(),
        () => CanCrossProbeHarnessConnection) : null;

    private bool CanCrossProbeHarnessConnection => SelectedNet != null;

    private void CrossProbeHarnessConnection()
    {
        // The early return repeats the can-execute check, in case Execute is called directly.
        if (SelectedNet == null) return;
        
        DataObject.CrossProbeToConnection(SelectedNet.NetName);
    }
    /// <summary>
    /// Enabled when the parameter is an entry wrapper that allows part changes, and also when the
    /// parameter is null or of another type.
    /// </summary>
    public ICommand AddPartToEntryCommand => addEntryCommand ?? (addEntryCommand = new RelayCommand(AddPartToEntry, p => (p as SdConnectionEntryWrapper)?.CanChangePart ?? true, nameof(AddPartToEntryCommand), this));

    private void AddPartToEntry(object? obj)
    {
        DataObject.AddPartToEntry();
    }

    public ICommand RemovePartFromEntryCommand => removeEntryCommand ?? (removeEntryCommand = new RelayCommand(RemovePartFromEntry, CanRemovePartFromEntry, nameof(RemovePartFromEntryCommand), this));

    /// <summary>
    /// Keys off the view model's SelectedEntry, not the command parameter.
    /// </summary>
    private bool CanRemovePartFromEntry(object? obj)
    {
        return SelectedEntry != null;
    }

    private void RemovePartFromEntry(object? obj)
    {
        DataObject.RemovePartFromEntry(SelectedEntry);
    }

    /// <summary>
    /// Selecting a net also adopts its group through the backing field, without raising
    /// SelectedNetGroup. A null value leaves the group selection as it is.
    /// </summary>
    public SdConnectionNetWrapper? SelectedNet
    {
        get => selectedNet;
        set
        {
            if (value != selectedNet)
            {
                if (value != null)
                {
                    selectedNetGroup = value.Group;
                }

                selectedNet = value;
                OnPropertyChanged(nameof(SelectedNet));
                OnPropertyChanged(nameof(CanRemoveCableConnection));
            }
        }
    }

    private TSdConnectionType[]? connectionTypes;

    [HiddenForMultiselection]
    public ViewModelWrapperCollection<SdConnectionNetWrapper> ConnectionNets=> connectionNets ??= GetWrapperCollection<SdConnectionNetWrapper>(nameof(ConnectionNets));
    public ViewModelWrapperCollection<SdConnectionNetGroupWrapper> ConnectionNetGroups => connectionNetGroups ??= GetWrapperCollection<SdConnectionNetGroupWrapper>(nameof(ConnectionNetGroups));
    /// <summary>
    /// Changing the group always clears the net selection first, so a selected net never belongs to
    /// another group.
    /// </summary>
    public SdConnectionNetGroupWrapper? SelectedNetGroup
    {
        get => selectedNetGroup;
        set
        {
            if (value != selectedNetGroup)
            {
                SelectedNet = null;
                selectedNetGroup = value;
                OnPropertyChanged(nameof(SelectedNetGroup));
            }
        }
    }

    /// <summary>
    /// Does nothing when the harness-source feature is off.
    /// </summary>
    private void SelectHarnessSourceFromFile()
    {
        if (!SystemDesignFeaturesHelper.IsHarnessSourceEnabled())
            return;

        DataObject?.SelectHarnessSource();
    }

    /// <summary>
    /// Opens a Windows Forms file dialog limited to *.PrjHns files. On OK the chosen path is turned
    /// into a relative path by the first data object and stored through the guarded Source setter,
    /// and with no data object it stores null.
    /// </summary>
    private void SelectSourceFromFile()
    {
        var fileDialog = new System.Windows.Forms.OpenFileDialog();
        fileDialog.Filter = "Harness Project Files (*.PrjHns)|*.PrjHns";
        if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            Source = DataObject?.GetSourceRelativePath(fileDialog.FileName);
        }
    }

    /// <summary>
    /// Last source list handed out. It starts as the shared empty array so the first comparison
    /// always has something to compare against.
    /// </summary>
    private string[] sources = EmptySource;

    [ViewGeneratorIgnore]
    public SdConnectionDataObject? DataObject => DataObjects?.FirstOrDefault();

    public string[]? Sources
    {
        get
        {
            // A missing data object and a null list from GetSources both become the empty array.
            var newSources = DataObject?.GetSources()?.ToArray() ?? EmptySource;
            // The length check rules out most changes cheaply before the element-by-element
            // comparison. When the list changes, Source (not Sources) is raised so bindings read
            // the current value against the new list.
            if (newSources.Length != sources.Length || !sources.SequenceEqual(newSources))
            {
                sources = newSources;
                OnPropertyChanged(nameof(Source));
            }

            // Returns the same array instance while the contents stay equal, so repeated reads
            // don't look like changes.
            return sources;
        }
    }

    public LineStyleSettings? LineStyleSettings
    {
        get
        {
            // An empty set of data objects gives null rather than throwing, and only the first
            // object's settings are used.
            if (DataObjectsInternal == null || !DataObjectsInternal.Any())
                return null;

            return DataObjects?.FirstOrDefault()?.GetLineStyleSettings();
        }
    }

    /// <summary>
    /// Both pair types count as wire connections, judged from the first data object.
    /// </summary>
    public bool IsWireConnections => DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionOppositePair ||
                                     DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionSamePair;

    public bool IsHarnessConnections => DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionHarness;
    public bool IsCableConnections => DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionCable;
    public bool IsDirectConnection => DataObject?.SelectedConnectionType == TSdConnectionType.eConnectionDirect;

    /// <summary>
    /// True if any entry of any loaded data object allows a termination change. The result is false
    /// when nothing is loaded.
    /// </summary>
    public bool CanChangeTerminationType => DataObjects?.Any(d => d.ConnectionEntries.Any(c => c.CanChangeTerminationType)) == true;

    #endregion

    #endregion
}
