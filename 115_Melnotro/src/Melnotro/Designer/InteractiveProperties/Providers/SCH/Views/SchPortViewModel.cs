/*
 * Presents one or more selected schematic ports as a single set of editable properties for a
 * property panel. Each public property reads through a private Get method and writes through a Set
 * method. These call the base class's shared data-object accessors by property name and then raise
 * a change notification, and a per-property flag stops nested writes. Three child collection view
 * models for net classes, parameters and rules are created in the constructor. They follow this
 * view model's command suspension and cleanup, and are cleared and refilled around each reload.
 * Parameter and rule edits go to every selected data object, while harness type choices come from
 * the first one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.Properties;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchPortViewModel : SchParametrizedGroupViewModel, ISchPrimitiveWithHarnessType, INetParametersSource
    {
        #region Commands visibility flags

        /// <summary>
        /// Set once GetNetNamesForPort has filled NetNamesForPort, so later runs of the load
        /// command return at once. OnReload clears it so the list is rebuilt for the new selection.
        /// </summary>
        private bool isNetNamesLoaded = false;
        /// <summary>
        /// Backing field for the lazily created load command; it stays null until
        /// LoadNetNamesForPortCommand is first read.
        /// </summary>
        private ICommand loadNetNamesForPortCommand;
        /// <summary>
        /// Cache behind HarnessTypes; null means the list is rebuilt on the next read, which
        /// OnReload forces by setting it back to null.
        /// </summary>
        ObservableCollectionEx<SchHarnessTypeWrapper> harnessTypes;
        #endregion

        #region Supress Flags for custom properties

        /// <summary>
        /// Each flag below guards one property setter. While that property's Set method runs, the
        /// flag is true, so a nested assignment to the same property is ignored instead of
        /// recursing. An example is a binding that reacts to the change notification. The finally
        /// block resets the flag even if the write throws, so the property never stays blocked.
        /// </summary>
        private bool supressX = false;
        private bool supressY = false;
        private bool supressWidth = false;
        private bool supressHeight = false;
        private bool supressAlignment = false;
        private bool supressAreaColor = false;
        private bool supressColor = false;
        private bool supressBorderWidth = false;
        private bool supressStyle = false;
        private bool supressName = false;
        private bool supressIOType = false;
        private bool supressHarnessType = false;
        private bool supressHarnessTypeInferred = false;
        private bool supressLocked = false;
        private bool supressAutoSize = false;
        private bool supressCrossRef = false;
        private bool supressIsCrossRefHidden = false;
        private bool supressIsCrossRefLocked = false;
        private bool supressUniqueId = false;
        private bool supressPhysicalColor = false;
        private bool supressHighSpeed = false;
        private bool supressPowerNet = false;
        private bool supressHighSpeedValue = false;
        private bool supressPowerNetValue = false;
        #endregion

        /// <summary>
        /// Case-insensitive comparer using the invariant culture, used to drop repeated net names.
        /// "NetA" and "NETA" count as the same name, so only the first one seen is kept.
        /// </summary>
        StringComparer comparer = StringComparer.Create(System.Globalization.CultureInfo.InvariantCulture, true);
        /// <summary>
        /// Builds the child collection view models from the same services given to the base class,
        /// then fills the add menu.
        /// </summary>
        public SchPortViewModel(
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
            : base(navigationSchService, settingsService, analyticsService)
        {
            // The three child view models must exist before ReloadCommandsTypes runs, because each
            // menu item it builds takes its command from one of them. Each child gets this
            // instance as its owner.
            NetClassesCollectionViewModel = new SchNetClassesCollectionViewModel(this, navigationSchService, analyticsService);
            NetParametersCollectionViewModel = new SchNetParametersCollectionViewModel(this, navigationSchService, analyticsService);
            NetRulesCollectionViewModel = new SchNetRulesCollectionViewModel(this, navigationSchService, analyticsService);

            // AddCommands is created before ReloadCommandsTypes because that method clears and
            // fills this collection.
            AddCommands = new ObservableCollection<MenuItem>();
            ReloadCommandsTypes();
        }

        public bool SchPortImage { get; set; }

        /// <summary>
        /// Each of these three properties reference-casts whatever the base class returns for the
        /// named property, so a null value passes through as null.
        /// </summary>
        public SchParameterWrapperCollection NetParameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetParameters));
        public SchParameterWrapperCollection NetRules => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetRules));
        public SchParameterWrapperCollection NetClasses => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetClasses));

        /// <summary>
        /// Adds the same name and value to every selected port data object. Each data object
        /// creates its own wrapper, and only the wrapper from the last data object enumerated is
        /// returned. With no data objects the loop does not run and null is returned.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value)
        {
            SchParameterWrapper newWrapper = null;
            // The foreach casts each element to SchPortDataObject, matching the typed DataObjects
            // view.
            foreach (SchPortDataObject schPortDataObject in DataObjects)
            {
                newWrapper = schPortDataObject.AddParameter(name, value);
            }
            return newWrapper;
        }

        /// <summary>
        /// Creates an empty rule on the first data object and opens it for editing there. If the
        /// edit is declined, the new wrapper is removed and null is returned so nothing is left
        /// behind. If it is accepted, a copy is added to each other data object, so all selected
        /// ports end with the same rule.
        /// </summary>
        public SchParameterWrapper AddRule()
        {
            // With no data objects firstDO is null, the null-conditional call below yields null,
            // and the method returns null without editing.
            var firstDO = DataObjects.FirstOrDefault();
            // The parameter is created under the text of the Rule member name with an empty value,
            // which the edit step then fills.
            var newWrapper = firstDO?.AddParameter(nameof(SchParameterWrapperCollection.Rule), string.Empty);
            if (newWrapper != null)
            {
                // The edit runs only on the first data object; the others receive copies only
                // after it succeeds.
                if (!firstDO.EditRule(newWrapper))
                {
                    firstDO.RemoveWrapper(newWrapper);
                    return null;
                }
                else
                {
                    // The first data object already holds the original wrapper, so it is skipped
                    // to avoid adding a duplicate to it.
                    foreach (SchPortDataObject schPortDataObject in DataObjects)
                    {
                        if (firstDO != schPortDataObject)
                            schPortDataObject.AddParameterCopy(newWrapper);
                    }
                }

            }
            return newWrapper;
        }

        /// <summary>
        /// Applies the edit to every selected data object and reports true only if all of them
        /// accepted it.
        /// </summary>
        public bool EditRule(SchParameterWrapper parameter)
        {
            var editResult = true;
            foreach (SchPortDataObject schPortDataObject in DataObjects)
            {
                // The compound &= does not short-circuit, so EditRule is still called on the
                // remaining data objects after one returns false. For example, results true,
                // false, true give false overall but three edit calls.
                editResult &= schPortDataObject.EditRule(parameter);
            }

            // On failure no change notifications are raised, even though some data objects may
            // have accepted the edit.
            if (!editResult)
                return false;

            // PowerNetValue and HighSpeedValue are read back from the data objects, so these
            // notifications make bound editors re-read them after a successful rule edit.
            OnPropertyChanged(nameof(PowerNetValue));
            OnPropertyChanged(nameof(HighSpeedValue));

            return true;
        }

        /// <summary>
        /// Same text as the tooltips on the add-menu items built in ReloadCommandsTypes.
        /// </summary>
        public string WireDisabledSettingText => "To use this setting, attach a Parameter Set directly to the Wire";

        /// <summary>
        /// The locked cross-reference option is shown only while automatic cross references are
        /// disabled.
        /// </summary>
        public bool ShowCrossRefLocked => !SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

        /// <summary>
        /// Removes the given wrapper from every selected data object in turn; with none selected it
        /// does nothing.
        /// </summary>
        public void RemoveWrapper(SchParameterWrapper wrapper)
        {
            foreach (SchPortDataObject schPortDataObject in DataObjects)
            {
                schPortDataObject.RemoveWrapper(wrapper);
            }
        }

        [HiddenWhenPlacing]
        public SchNetClassesCollectionViewModel NetClassesCollectionViewModel { get; }

        [HiddenWhenPlacing]
        public SchNetParametersCollectionViewModel NetParametersCollectionViewModel { get; }

        [HiddenWhenPlacing]
        public SchNetRulesCollectionViewModel NetRulesCollectionViewModel { get; }

        #region IViewModel implementation

        /// <summary>
        /// Suspends this view model's own commands first, then those of the three child
        /// collections, so their add and edit commands pause together. ResumeCommands follows the
        /// same order to resume them.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            NetClassesCollectionViewModel.SuspendCommands();
            NetParametersCollectionViewModel.SuspendCommands();
            NetRulesCollectionViewModel.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            NetClassesCollectionViewModel.ResumeCommands();
            NetParametersCollectionViewModel.ResumeCommands();
            NetRulesCollectionViewModel.ResumeCommands();
        }
        #endregion

        #region Accociated behavior types

        /// <summary>
        /// Returns a new list on each call that names four behavior types: unique id, location,
        /// harness type and net parameters.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(UniqueIdBehavior),
                typeof(SchLocationBehavior),
                typeof(SchHarnessTypeBehavior),
                typeof(SchNetParametersBehavior),
            };
        }
        #endregion

        #region IViewModel practical implementation
        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Rebuilds the add menu with one entry per child collection, in the order net class,
        /// parameter, rule. Each entry is bound to that child's AddItemCommand, and all three share
        /// the WireDisabledSettingText tooltip text.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            // Clearing first keeps the menu at exactly three entries if this method runs again.
            AddCommands.Clear();
            AddCommands.Add(new MenuItem()
            {
                Header = Resources.NetClassText,
                Command = NetClassesCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire",
            });
            AddCommands.Add(new MenuItem
            {
                Header = Resources.ParameterText,
                Command = NetParametersCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire",
            });
            AddCommands.Add(new MenuItem
            {
                Header = Resources.RuleText,
                Command = NetRulesCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire"
            });

            // Tooltips are allowed on disabled items, but whether they show at all follows
            // IsReadOnly as read here. This method runs only from the constructor, so if no data
            // objects are attached yet, IsReadOnly is false and the tooltips stay off.
            foreach (var addCommand in AddCommands)
            {
                System.Windows.Controls.ToolTipService.SetShowOnDisabled(addCommand, true);
                System.Windows.Controls.ToolTipService.SetIsEnabled(addCommand, IsReadOnly);
            }
        }

        #endregion

        /// <summary>
        /// Built on first read and cached until OnReload clears the cache.
        /// </summary>
        public ObservableCollectionEx<SchHarnessTypeWrapper> HarnessTypes => harnessTypes ?? (harnessTypes = GetHarnessTypes());

        /// <summary>
        /// The list always starts with one entry for no harness type, followed by the harness types
        /// reported by the first data object only. With no data objects the list holds just that
        /// first entry.
        /// </summary>
        private ObservableCollectionEx<SchHarnessTypeWrapper> GetHarnessTypes()
        {
            ObservableCollectionEx<SchHarnessTypeWrapper> harnessTypes=new ObservableCollectionEx<SchHarnessTypeWrapper>
            {
                new SchHarnessTypeWrapper(Resources.NoHarnessTypeText)
            };
            // DataObjects is null when nothing is attached, hence the null-conditional before
            // FirstOrDefault.
            var harnessTypesNames = DataObjects?.FirstOrDefault();
            if (harnessTypesNames != null)
            {
                harnessTypes.AddRange(harnessTypesNames.HarnessTypes);
            }
            return harnessTypes;
        }

        /// <summary>
        /// For HarnessType, an empty selection is shown as a fresh wrapper with the same
        /// no-harness-type text as the first entry of HarnessTypes. Other properties fall back to
        /// the base class.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == nameof(HarnessType))
                return new SchHarnessTypeWrapper(Resources.NoHarnessTypeText);
            return base.GetEmptySelectionForExternalListProperty(propertyName);
        }

        /// <summary>
        /// Navigation is allowed only when none of five states holds: library editing, placing,
        /// primitive defaults, dragging or dialog mode.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Of the five inputs to CanNavigateToObject, only dragging triggers a refresh from this
        /// class, by raising its change here.
        /// </summary>
        protected override void OnDraggingChanged()
        {
            OnPropertyChanged(nameof(CanNavigateToObject));
        }

        /// <summary>
        /// Only Name gets a postprocess converter, SpecialSymbolConverter; every other property
        /// returns null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Name):
                    return SpecialSymbolConverter.Default;
            }

            return null;
        }

        /// <summary>
        /// Order matters here. The child collections save their selections and drop their items
        /// before the base reload replaces the data. They are then told to refresh, and finally
        /// restore the saved selections against the rebuilt items.
        /// </summary>
        protected override void OnReload()
        {
            // Collections that hold no items are skipped in the save-and-clear step.
            if (NetClassesCollectionViewModel.IsItems)
            {
                NetClassesCollectionViewModel.SaveSelectedItems();
                NetClassesCollectionViewModel.ClearItems();
            }

            if (NetParametersCollectionViewModel.IsItems)
            {
                NetParametersCollectionViewModel.SaveSelectedItems();
                NetParametersCollectionViewModel.ClearItems();
            }

            if (NetRulesCollectionViewModel.IsItems)
            {
                NetRulesCollectionViewModel.SaveSelectedItems();
                NetRulesCollectionViewModel.ClearItems();
            }

            // The base reload runs between the clear step and the refresh step, so the children
            // rebuild from the new data objects.
            base.OnReload();

            NetClassesCollectionViewModel.NotifyPropertiesChanged();
            NetParametersCollectionViewModel.NotifyPropertiesChanged();
            NetRulesCollectionViewModel.NotifyPropertiesChanged();

            // Selections are restored only after all three children have refreshed, so the saved
            // items can be matched against fresh content.
            NetClassesCollectionViewModel.RestoreSelectedItems();
            NetParametersCollectionViewModel.RestoreSelectedItems();
            NetRulesCollectionViewModel.RestoreSelectedItems();

            // Net names are reset to just the current name and the loaded flag is cleared. The
            // next run of LoadNetNamesForPortCommand therefore queries the documents again.
            isNetNamesLoaded = false;
            NetNamesForPort = new List<string>() { Name };
            OnPropertyChanged(nameof(NetNamesForPort));

            // Dropping the cache makes the next read of HarnessTypes rebuild from the new first
            // data object. HarnessType is notified too, so the selection is re-read against the
            // new list.
            harnessTypes = null;
            OnPropertyChanged(nameof(HarnessTypes));
            OnPropertyChanged(nameof(HarnessType));
        }

        /// <summary>
        /// Overridden to true for ports, so a reload follows the special string form.
        /// </summary>
        protected override bool NeedsReloadAfterSpecialStringForm => true;

        /// <summary>
        /// Holds just the port name after each reload, and the full collected list after the load
        /// command runs.
        /// </summary>
        public List<string> NetNamesForPort { get; private set; }

        /// <summary>
        /// Created on first access and kept; its can-execute delegate always returns true.
        /// </summary>
        public ICommand LoadNetNamesForPortCommand => loadNetNamesForPortCommand ??
                    (loadNetNamesForPortCommand = new RelayCommand(GetNetNamesForPort, delegate { return true; }, nameof(LoadNetNamesForPortCommand), this));

        /// <summary>
        /// Collects the net names offered for this port; the command parameter is not used. The
        /// current Name comes first when it is not empty, then each distinct document is asked once
        /// for its port net names. Names are appended in order unless they are empty or already
        /// present, ignoring case. Example: Name "CLK" with documents returning {"clk", "DATA"} and
        /// {"DATA", ""} gives ["CLK", "DATA"].
        /// </summary>
        private void GetNetNamesForPort(object commandParameter)
        {
            // Once loaded, repeated executions do nothing until OnReload clears the flag.
            if (isNetNamesLoaded) return;
            var result = new List<string>();
            // The name added here takes part in the case-insensitive duplicate check below, so a
            // document name differing only in case is dropped.
            if (!string.IsNullOrEmpty(Name)) result.Add(Name);
            // Data objects from the same document share a DocumentHash, so this keeps one per
            // document and avoids repeating the same query for several ports on one sheet.
            var dataObjectsDistinct = Melnotro.Designer.InteractiveProperties.Contracts.Extensions.CollectionExtensions.DistinctBy(DataObjects, x => x.DocumentHash);
            foreach (var schSheetDataObject in dataObjectsDistinct)
            {
                // A null data object or a null result is skipped. ToArray takes the names once so
                // they are not enumerated twice.
                var newPorts = schSheetDataObject?.GetNetNamesForPort()?.ToArray();
                if (newPorts != null && newPorts.Any())
                {
                    foreach (var newPort in newPorts)
                    {
                        //there may be more than one port with the same name
                        if (!string.IsNullOrEmpty(newPort) && !result.Contains(newPort, comparer))
                            result.Add(newPort);
                    }
                }

            }
            // The result is published as a new list and then notified, so bindings pick up the
            // replacement.
            isNetNamesLoaded = true;
            NetNamesForPort = result;
            OnPropertyChanged(nameof(NetNamesForPort));
        }

        /// <summary>
        /// Disposes the items of the three child collections before the base cleanup runs.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            NetClassesCollectionViewModel.DisposeItems();
            NetParametersCollectionViewModel.DisposeItems();
            NetRulesCollectionViewModel.DisposeItems();
            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// The port data objects themselves serve as the net parameter sources; this is null when
        /// no data objects are attached.
        /// </summary>
        public IEnumerable<Contract.INetParametersSource> GetNetParametersSources()
        {
            return DataObjects;
        }
        #region Hidden Adapter Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchPortDataObject);

        /// <summary>
        /// Hides the base DataObjects with a typed view. The getter casts lazily, so each element
        /// is converted only when enumerated, and an element that is not a port throws at that
        /// point.
        /// </summary>
        [ViewGeneratorIgnore]
        public new IEnumerable<SchPortDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchPortDataObject>();
            set
            {
                // Setting the same collection instance again is ignored, so no assignment and no
                // change notification happen.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Port";

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Name);

        #endregion

        #region Shared Properties

        /// <summary>
        /// X, Y, Width and Height are shown through the length converter and hidden while placing.
        /// Each setter uses its own suppress flag to ignore nested writes.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (!supressX)
                {
                    try
                    {
                        // The flag is raised before SetX, so any assignment to X that SetX
                        // triggers, including through its change notification, is dropped.
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        // Reset in finally, so an exception from SetX does not leave X permanently
                        // ignored.
                        supressX = false;
                    }
                }
            }
        }
        
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }
        
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Width
        {
            get => GetWidth();
            set
            {
                if (!supressWidth)
                {
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }
        }
        
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Height
        {
            get => GetHeight();
            set
            {
                if (!supressHeight)
                {
                    try
                    {
                        supressHeight = true;
                        SetHeight(value);
                    }
                    finally
                    {
                        supressHeight = false;
                    }
                }
            }
        }

        
        public THorizontalAlign Alignment
        {
            get => GetAlignment();
            set
            {
                if (!supressAlignment)
                {
                    try
                    {
                        supressAlignment = true;
                        SetAlignment(value);
                    }
                    finally
                    {
                        supressAlignment = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// The display names differ from the property names: AreaColor is shown as Fill Color and
        /// Color as Border Color. The code still uses the property names as data-object keys.
        /// </summary>
        [System.ComponentModel.DisplayName("Fill Color")]
        public uint AreaColor
        {
            get => GetAreaColor();
            set
            {
                if (!supressAreaColor)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }
        }
        
        [System.ComponentModel.DisplayName("Border Color")]
        public uint Color
        {
            get => GetColor();
            set
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }
        
        [System.ComponentModel.DisplayName("Border Width")]
        public TSize BorderWidth
        {
            get => GetBorderWidth();
            set
            {
                if (!supressBorderWidth)
                {
                    try
                    {
                        supressBorderWidth = true;
                        SetBorderWidth(value);
                    }
                    finally
                    {
                        supressBorderWidth = false;
                    }
                }
            }
        }

        
        public TPortArrowStyle Style
        {
            get => GetStyle();
            set
            {
                if (!supressStyle)
                {
                    try
                    {
                        supressStyle = true;
                        SetStyle(value);
                    }
                    finally
                    {
                        supressStyle = false;
                    }
                }
            }
        }

        /// <summary>
        /// Name is passed through SpecialSymbolConverter by GetPostprocessValueConverter, is the
        /// default focused property, and seeds NetNamesForPort on reload.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eFlag1)]
        public string Name
        {
            get => GetName();
            set
            {
                if (!supressName)
                {
                    try
                    {
                        supressName = true;
                        SetName(value);
                    }
                    finally
                    {
                        supressName = false;
                    }
                }
            }
        }
        
        public TPortIO IOType
        {
            get => GetIOType();
            set
            {
                if (!supressIOType)
                {
                    try
                    {
                        supressIOType = true;
                        SetIOType(value);
                    }
                    finally
                    {
                        supressIOType = false;
                    }
                }
            }
        }

        /// <summary>
        /// HarnessType is exchanged as a wrapper: reading wraps the raw data-object value, and
        /// writing stores the wrapped object.
        /// </summary>
        public IBaseWrapper HarnessType
        {
            get => GetHarnessType();
            set
            {
                if (!supressHarnessType)
                {
                    try
                    {
                        supressHarnessType = true;
                        SetHarnessType(value);
                    }
                    finally
                    {
                        supressHarnessType = false;
                    }
                }
            }
        }

        public bool HarnessTypeInferred
        {
            get => GetHarnessTypeInferred();
            set
            {

                if (!supressHarnessTypeInferred)
                {
                    try
                    {
                        supressHarnessTypeInferred = true;
                        SetHarnessTypeInferred(value);
                    }
                    finally
                    {
                        supressHarnessTypeInferred = false;
                    }
                }
            }
        }

        public bool Locked
        {
            get => GetLocked();
            set
            {

                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        public bool AutoSize
        {
            get => GetAutoSize();
            set
            {

                if (!supressAutoSize)
                {
                    try
                    {
                        supressAutoSize = true;
                        SetAutoSize(value);
                    }
                    finally
                    {
                        supressAutoSize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Font has a getter only, so it cannot be assigned through this view model.
        /// </summary>
        public SchFontWrapper Font
        {
            get => GetFont();
        }

        public string CrossRef
        {
            get => GetCrossRef();
            set
            {

                if (!supressCrossRef)
                {
                    try
                    {
                        supressCrossRef = true;
                        SetCrossRef(value);
                    }
                    finally
                    {
                        supressCrossRef = false;
                    }
                }
            }
        }

        public bool IsCrossRefHidden
        {
            get => GetIsCrossRefHidden();
            set
            {

                if (!supressIsCrossRefHidden)
                {
                    try
                    {
                        supressIsCrossRefHidden = true;
                        SetIsCrossRefHidden(value);
                    }
                    finally
                    {
                        supressIsCrossRefHidden = false;
                    }
                }
            }
        }

        public bool IsCrossRefLocked
        {
            get => GetIsCrossRefLocked();
            set
            {

                if (!supressIsCrossRefLocked)
                {
                    try
                    {
                        supressIsCrossRefLocked = true;
                        SetIsCrossRefLocked(value);
                    }
                    finally
                    {
                        supressIsCrossRefLocked = false;
                    }
                }
            }
        }
        
        [System.ComponentModel.DisplayName("Unique Id")]
        public string UniqueId
        {
            get => GetUniqueId();
            set
            {

                if (!supressUniqueId)
                {
                    try
                    {
                        supressUniqueId = true;
                        SetUniqueId(value);
                    }
                    finally
                    {
                        supressUniqueId = false;
                    }
                }
            }
        }
        
        public uint PhysicalColor
        {
            get => GetPhysicalColor();
            set
            {

                if (!supressPhysicalColor)
                {
                    try
                    {
                        supressPhysicalColor = true;
                        SetPhysicalColor(value);
                    }
                    finally
                    {
                        supressPhysicalColor = false;
                    }
                }
            }
        }

        /// <summary>
        /// PhysicalName, NetName and DifferentialPair have getters only and are read-only here.
        /// </summary>
        public string PhysicalName
        {
            get => GetPhysicalName();
        }

        public string NetName
        {
            get => GetNetName();
        }

        public string DifferentialPair
        {
            get => GetDifferentialPair();
        }

        public bool HighSpeed
        {
            get => GetHighSpeed();
            set
            {

                if (!supressHighSpeed)
                {
                    try
                    {
                        supressHighSpeed = true;
                        SetHighSpeed(value);
                    }
                    finally
                    {
                        supressHighSpeed = false;
                    }
                }
            }
        }

        public bool PowerNet
        {
            get => GetPowerNet();
            set
            {

                if (!supressPowerNet)
                {
                    try
                    {
                        supressPowerNet = true;
                        SetPowerNet(value);
                    }
                    finally
                    {
                        supressPowerNet = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// HighSpeedValue and PowerNetValue use the SI prefix converter and are hidden while
        /// placing. They are also re-notified after EditRule succeeds.
        /// </summary>
        [ConverterType(nameof(ValueWithSIPrefixesConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> HighSpeedValue
        {
            get => GetHighSpeedValue();
            set
            {

                if (!supressHighSpeedValue)
                {
                    try
                    {
                        supressHighSpeedValue = true;
                        SetHighSpeedValue(value);
                    }
                    finally
                    {
                        supressHighSpeedValue = false;
                    }
                }
            }
        }

        [ConverterType(nameof(ValueWithSIPrefixesConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> PowerNetValue
        {
            get => GetPowerNetValue();
            set
            {

                if (!supressPowerNetValue)
                {
                    try
                    {
                        supressPowerNetValue = true;
                        SetPowerNetValue(value);
                    }
                    finally
                    {
                        supressPowerNetValue = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// IsReadOnly is also read once, by ReloadCommandsTypes, to enable the add-menu tooltips.
        /// </summary>
        public bool IsReadOnly => GetIsReadOnly();

        public bool IsPhysicalColorReadOnly => GetIsPhysicalColorReadOnly();

        #endregion

        #region Data Object Exchange

        /// <summary>
        /// Each Get method returns a fixed default when DataObjectsInternal is null; otherwise it
        /// reads the base class value under the property's own name. Each Set method writes through
        /// the base class and then raises the change notification, so the notification always
        /// follows the write.
        /// </summary>
        SmartNumericValue<int> GetX()
        {
            // The boxed value is first unboxed to int, so the stored object must be a boxed int.
            // It is then converted to SmartNumericValue<int>. With no data objects the result is
            // null rather than a number.
            return DataObjectsInternal == null ? null : ((SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X)));
        }
        
        void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        SmartNumericValue<int> GetY()
        {
            return DataObjectsInternal == null ? null : ((SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y)));
        }
        
        void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        SmartNumericValue<int> GetWidth()
        {
            return DataObjectsInternal == null ? null : ((SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Width)));
        }
        
        void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            OnPropertyChanged(nameof(Width));
        }

        SmartNumericValue<int> GetHeight()
        {
            return DataObjectsInternal == null ? null : ((SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Height)));
        }
        
        void SetHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Height), newValue);
            OnPropertyChanged(nameof(Height));
        }

        THorizontalAlign GetAlignment()
        {
            // With no data objects the defaults are: left alignment here, 0 for both colors, no
            // size for border width, no arrow style and unspecified IO type.
            return DataObjectsInternal == null ? THorizontalAlign.eAlign_Left : ((THorizontalAlign)GetDataObjectPropertyValue(nameof(Alignment)));
        }
        
        void SetAlignment(THorizontalAlign newValue)
        {
            SetDataObjectPropertyValue(nameof(Alignment), newValue);
            OnPropertyChanged(nameof(Alignment));
        }

        uint GetAreaColor()
        {
            return DataObjectsInternal == null ? 0u : ((uint)GetDataObjectPropertyValue(nameof(AreaColor)));
        }
        
        void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaColor), newValue);
            OnPropertyChanged(nameof(AreaColor));
        }

        uint GetColor()
        {
            return DataObjectsInternal == null ? 0u : ((uint)GetDataObjectPropertyValue(nameof(Color)));
        }
        
        void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        TSize GetBorderWidth()
        {
            return DataObjectsInternal == null ? TSize.eSize_NONE : ((TSize)GetDataObjectPropertyValue(nameof(BorderWidth)));
        }
        
        void SetBorderWidth(TSize newValue)
        {
            SetDataObjectPropertyValue(nameof(BorderWidth), newValue);
            OnPropertyChanged(nameof(BorderWidth));
        }

        TPortArrowStyle GetStyle()
        {
            return DataObjectsInternal == null ? TPortArrowStyle.eArrowNone : ((TPortArrowStyle)GetDataObjectPropertyValue(nameof(Style)));
        }
        
        void SetStyle(TPortArrowStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(Style), newValue);
            OnPropertyChanged(nameof(Style));
        }

        string GetName()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(Name)));
        }
        
        void SetName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Name), newValue);
            OnPropertyChanged(nameof(Name));
        }

        TPortIO GetIOType()
        {
            return DataObjectsInternal == null ? TPortIO.eUnspecified : ((TPortIO)GetDataObjectPropertyValue(nameof(IOType)));
        }
        
        void SetIOType(TPortIO newValue)
        {
            SetDataObjectPropertyValue(nameof(IOType), newValue);
            OnPropertyChanged(nameof(IOType));
        }

        /// <summary>
        /// Unlike the other getters, this one does not test DataObjectsInternal first. A null value
        /// from the base class becomes the no-harness-type wrapper, and any other value is wrapped
        /// as an Element.
        /// </summary>
        IBaseWrapper GetHarnessType()
        {
            var elementValue = GetDataObjectPropertyValue(nameof(HarnessType));
            if (elementValue == null){
            return GetEmptySelectionForExternalListProperty(nameof(HarnessType)) as IBaseWrapper;
            }
            return WrapExternalObject(elementValue, BaseWrapperType.Element);
        }
        
        void SetHarnessType(IBaseWrapper newValue)
        {
            // A null wrapper stores null, which GetHarnessType then reads back as the
            // no-harness-type entry.
            SetDataObjectPropertyValue(nameof(HarnessType), newValue?.WrappedObject);
            OnPropertyChanged(nameof(HarnessType));
        }

        bool GetHarnessTypeInferred()
        {
            // The boolean getters from here on return false when no data objects are attached, and
            // otherwise unbox the stored value as bool.
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(HarnessTypeInferred)));
        }
        
        void SetHarnessTypeInferred(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(HarnessTypeInferred), newValue);
            OnPropertyChanged(nameof(HarnessTypeInferred));
        }

        bool GetLocked()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(Locked)));
        }
        
        void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        bool GetAutoSize()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(AutoSize)));
        }
        
        void SetAutoSize(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoSize), newValue);
            OnPropertyChanged(nameof(AutoSize));
        }

        /// <summary>
        /// The base value is reference-cast to SchFontWrapper, so a null value stays null.
        /// </summary>
        SchFontWrapper GetFont()
        {
            return DataObjectsInternal == null ? null : ((SchFontWrapper)GetDataObjectPropertyValue(nameof(Font)));
        }

        string GetCrossRef()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(CrossRef)));
        }
        
        void SetCrossRef(string newValue)
        {
            SetDataObjectPropertyValue(nameof(CrossRef), newValue);
            OnPropertyChanged(nameof(CrossRef));
        }

        bool GetIsCrossRefHidden()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(IsCrossRefHidden)));
        }
        
        void SetIsCrossRefHidden(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsCrossRefHidden), newValue);
            OnPropertyChanged(nameof(IsCrossRefHidden));
        }

        bool GetIsCrossRefLocked()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(IsCrossRefLocked)));
        }
        
        void SetIsCrossRefLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsCrossRefLocked), newValue);
            OnPropertyChanged(nameof(IsCrossRefLocked));
        }

        string GetUniqueId()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(UniqueId)));
        }
        
        void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue(nameof(UniqueId), newValue);
            OnPropertyChanged(nameof(UniqueId));
        }

        /// <summary>
        /// PhysicalColor defaults to 0 with no data objects, like the other color values.
        /// </summary>
        uint GetPhysicalColor()
        {
            return DataObjectsInternal == null ? 0u : ((uint)GetDataObjectPropertyValue(nameof(PhysicalColor)));
        }
        
        void SetPhysicalColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(PhysicalColor), newValue);
            OnPropertyChanged(nameof(PhysicalColor));
        }

        string GetPhysicalName()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(PhysicalName)));
        }

        string GetNetName()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(NetName)));
        }

        string GetDifferentialPair()
        {
            return DataObjectsInternal == null ? null : ((string)GetDataObjectPropertyValue(nameof(DifferentialPair)));
        }

        bool GetHighSpeed()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(HighSpeed)));
        }
        
        void SetHighSpeed(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(HighSpeed), newValue);
            OnPropertyChanged(nameof(HighSpeed));
        }

        bool GetPowerNet()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(PowerNet)));
        }
        
        void SetPowerNet(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(PowerNet), newValue);
            OnPropertyChanged(nameof(PowerNet));
        }

        SmartNumericValue<double> GetHighSpeedValue()
        {
            // Same unbox-then-convert pattern as GetX but through double, so the stored object
            // must be a boxed double.
            return DataObjectsInternal == null ? null : ((SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(HighSpeedValue)));
        }
        
        void SetHighSpeedValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(HighSpeedValue), newValue);
            OnPropertyChanged(nameof(HighSpeedValue));
        }

        SmartNumericValue<double> GetPowerNetValue()
        {
            // PowerNetValue follows the same pattern, giving null when no data objects are
            // attached.
            return DataObjectsInternal == null ? null : ((SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(PowerNetValue)));
        }
        
        void SetPowerNetValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(PowerNetValue), newValue);
            OnPropertyChanged(nameof(PowerNetValue));
        }

        /// <summary>
        /// Both read-only checks report false when no data objects are attached.
        /// </summary>
        bool GetIsReadOnly()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(IsReadOnly)));
        }
        
        bool GetIsPhysicalColorReadOnly()
        {
            return DataObjectsInternal == null ? false : ((bool)GetDataObjectPropertyValue(nameof(IsPhysicalColorReadOnly)));
        }

        #endregion
    }
}
