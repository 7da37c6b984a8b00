/*
 * View model that shows a schematic sheet entry in a property panel and edits it. It reads and
 * writes the entry's properties by name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, and raises a change notification after each write. Three collection
 * view models for net classes, parameters and rules are built in the constructor with this
 * instance as their owner. Reload, suspend, resume and cleanup calls are forwarded to those three.
 * Parameter and rule edits fan out over every object in DataObjects, while harness type choices
 * come from the first object only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using InteractiveProperties.Providers.SCH.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUpAttribute]
    public class SchSheetEntryViewModel : SchGraphicalObjectViewModel, ISchPrimitiveWithHarnessType, INetParametersSource
    {
        /// <summary>
        /// Used as the tooltip of every add menu item and exposed to the view through
        /// WireDisabledSettingText.
        /// </summary>
        private const string WireParameterSetDisabledText = "To use this setting, attach a Parameter Set directly to the Wire";

        /// <summary>
        /// One re-entrancy flag per settable property. Each flag is true only while that property's
        /// setter runs and is cleared in a finally block, so a nested assignment to the same
        /// property during that call is ignored instead of recursing.
        /// </summary>
        private bool supressName;
        private bool supressDistanceFromTop;
        private bool supressHarnessType;
        private bool supressIOType;
        private bool supressLocked;
        private bool supressColor;
        private bool supressAreaColor;
        private bool supressArrowKind;
        private bool supressHarnessTypeInferred;
        private bool supressCrossRef;
        private bool supressIsCrossRefHidden;
        private bool supressIsCrossRefLocked;
        private bool supressPhysicalColor;
        private bool supressHighSpeed;
        private bool supressPowerNet;
        private bool supressHighSpeedValue;
        private bool supressPowerNetValue;

        /// <summary>
        /// Builds a new list on each call with the harness type, net parameters and sheet entry
        /// behaviors.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SchHarnessTypeBehavior),
                typeof(SchNetParametersBehavior),
                typeof(SchSheetEntryBehavior)
            };
        }

        /// <summary>
        /// The order matters: the three collection view models must exist before
        /// ReloadCommandsTypes runs, because the menu items take their AddItemCommand. AddCommands
        /// must also exist, because that method clears it first.
        /// </summary>
        public SchSheetEntryViewModel(INavigationSchService navigationSchService, IAnalyticsService analyticsService)
        {
            NetClassesCollectionViewModel = new SchNetClassesCollectionViewModel(this, navigationSchService, analyticsService);
            NetParametersCollectionViewModel = new SchNetParametersCollectionViewModel(this, navigationSchService, analyticsService);
            NetRulesCollectionViewModel = new SchNetRulesCollectionViewModel(this, navigationSchService, analyticsService);
            AddCommands = new ObservableCollection<MenuItem>();
            ReloadCommandsTypes();
        }

        /// <summary>
        /// The value is read by name and cast with as, so anything that is not a
        /// SchParameterWrapperCollection comes back as null. NetRules and NetClasses work the same
        /// way.
        /// </summary>
        public SchParameterWrapperCollection NetParameters
        {
            get => GetDataObjectPropertyValue("NetParameters") as SchParameterWrapperCollection;
        }

        public SchParameterWrapperCollection NetRules
        {
            get => GetDataObjectPropertyValue("NetRules") as SchParameterWrapperCollection;
        }

        public SchParameterWrapperCollection NetClasses
        {
            get => GetDataObjectPropertyValue("NetClasses") as SchParameterWrapperCollection;
        }

        /// <summary>
        /// Inverted feature check: the cross-reference lock is offered only while automatic cross
        /// references are off.
        /// </summary>
        public bool ShowCrossRefLocked => !SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

        /// <summary>
        /// Adds the same name and value to each data object and returns the wrapper created by the
        /// last one. With no data objects the loop never runs and null is returned.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value)
        {
            SchParameterWrapper parameter = null;

            foreach (var dataObject in DataObjects)
            {
                parameter = dataObject.AddParameter(name, value);
            }

            return parameter;
        }

        /// <summary>
        /// Adds an empty "Rule" parameter to the first data object and opens it in that object's
        /// EditRule. If the edit returns false, the parameter is removed again and null is
        /// returned. Otherwise the edited parameter is copied onto every other selected object.
        /// With three selected entries, this means one edit on the first and two copies. The
        /// wrapper returned belongs to the first object.
        /// </summary>
        public SchParameterWrapper AddRule()
        {
            var firstDataObject = DataObjects.FirstOrDefault();

            var parameter = firstDataObject?.AddParameter("Rule", string.Empty);

            if (parameter != null)
            {
                if (!firstDataObject.EditRule(parameter))
                {
                    firstDataObject.RemoveWrapper(parameter);
                    return null;
                }
                else
                {
                    foreach (var dataObject in DataObjects)
                    {
                        // Skips the first object, which already holds the parameter.
                        if (!ReferenceEquals(firstDataObject, dataObject))
                        {
                            dataObject.AddParameterCopy(parameter);
                        }
                    }
                }
            }
            
            return parameter;
         }

        /// <summary>
        /// Uses &amp;= instead of &amp;&amp;, so EditRule runs on every data object even after one
        /// returns false. The result is true only if all of them return true. With no data objects
        /// the result stays true.
        /// </summary>
        public bool EditRule(SchParameterWrapper? parameter)
        {
            bool result = true;
            foreach (var dataObject in DataObjects)
            {
                result &= dataObject.EditRule(parameter);
            }    

            if (!result)
            {
                return false;
            }

            // Refreshes the power net and high speed values only after every edit has succeeded,
            // so the view reads them again.
            OnPropertyChanged("PowerNetValue");
            OnPropertyChanged("HighSpeedValue");
            return true;
        }

        public string WireDisabledSettingText => WireParameterSetDisabledText;

        /// <summary>
        /// Passes the same wrapper to each data object's RemoveWrapper.
        /// </summary>
        public void RemoveWrapper(SchParameterWrapper? wrapper)
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.RemoveWrapper(wrapper);
            }
        }

        /// <summary>
        /// Always false for sheet entries.
        /// </summary>
        public bool IsLocketByImportToConstraintManager => false;

        [HiddenWhenPlacing]
        public SchNetClassesCollectionViewModel NetClassesCollectionViewModel { get; }

        [HiddenWhenPlacing]
        public SchNetParametersCollectionViewModel NetParametersCollectionViewModel { get; }

        [HiddenWhenPlacing]
        public SchNetRulesCollectionViewModel NetRulesCollectionViewModel { get; }

        /// <summary>
        /// The base suspends its commands first, then each of the three collections does the same.
        /// ResumeCommands below follows the same order.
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

        /// <summary>
        /// Before the base reload, each collection that has items saves its selection and then
        /// drops its items; the save comes first because clearing would lose the selection. After
        /// the base reload, each collection raises its property notifications and then restores the
        /// saved selection, so the selection is applied to what the collections hold after the
        /// reload.
        /// </summary>
        protected override void OnReload()
        {
            // A collection with no items skips the save and clear. RestoreSelectedItems is still
            // called for all three.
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

            base.OnReload();

            // Notifications run before the restores, so each restore happens after the collection
            // has been refreshed.
            NetClassesCollectionViewModel.NotifyPropertiesChanged();
            NetParametersCollectionViewModel.NotifyPropertiesChanged();
            NetRulesCollectionViewModel.NotifyPropertiesChanged();

            NetClassesCollectionViewModel.RestoreSelectedItems();
            NetParametersCollectionViewModel.RestoreSelectedItems();
            NetRulesCollectionViewModel.RestoreSelectedItems();
        }

        /// <summary>
        /// The items of the child collections are disposed before the base cleans up its own
        /// wrappers.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            NetClassesCollectionViewModel.DisposeItems();
            NetParametersCollectionViewModel.DisposeItems();
            NetRulesCollectionViewModel.DisposeItems();

            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Filled once by ReloadCommandsTypes from the constructor. It holds one menu item for each
        /// of the three add commands.
        /// </summary>
        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Clears the list and rebuilds the net class, parameter and rule add items. Each item's
        /// command is the matching collection's AddItemCommand and each tooltip is the wire
        /// parameter set text.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            AddCommands.Add(new MenuItem
            {
                Header = global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.NetClassText,
                Command = NetClassesCollectionViewModel.AddItemCommand,
                ToolTip = WireParameterSetDisabledText
            });

            AddCommands.Add(new MenuItem
            {
                Header = global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.ParameterText,
                Command = NetParametersCollectionViewModel.AddItemCommand,
                ToolTip = WireParameterSetDisabledText
            });

            AddCommands.Add(new MenuItem
            {
                Header = global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.RuleText,
                Command = NetRulesCollectionViewModel.AddItemCommand,
                ToolTip = WireParameterSetDisabledText
            });

            // ShowOnDisabled lets the tooltip appear even when the command disables the item. The
            // tooltip is enabled only if IsReadOnly is true at this moment. Because IsReadOnly is
            // read once here, later changes to it do not reach these items unless this method runs
            // again.
            foreach (var command in AddCommands)
            {
                ToolTipService.SetShowOnDisabled(command, true);
                ToolTipService.SetIsEnabled(command, IsReadOnly);
            }
        }

        /// <summary>
        /// For HarnessType, the list always starts with a "no harness type" entry, followed by the
        /// first data object's harness types. Every other property goes to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(HarnessType))
            {
                var result = new List<SchHarnessTypeWrapper>
                {
                    new SchHarnessTypeWrapper(global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.NoHarnessTypeText)
                };

                // A null or empty DataObjects, or a first object with no harness types, leaves
                // only the "no harness type" entry.
                var firstDataObject = DataObjects?.FirstOrDefault();
                if (firstDataObject?.HarnessTypes != null)
                {
                    result.AddRange(firstDataObject.HarnessTypes);
                }

                return result;
            }
            else
            {
                return base.GetPropertyPossibleValues(prop);
            }
        }
		
        /// <summary>
        /// The empty selection for HarnessType is a new wrapper with the same "no harness type"
        /// text that heads the possible values list. GetHarnessType returns it when the stored
        /// value is null.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == nameof(HarnessType))
            {
                return new SchHarnessTypeWrapper(global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.NoHarnessTypeText);
            }
            else
            {
                return base.GetEmptySelectionForExternalListProperty(propertyName);
            }
        }

        /// <summary>
        /// Only Name gets a postprocess converter. Every other property gets null here rather than
        /// the base result.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Name))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        /// <summary>
        /// Returns DataObjects as is, so each selected sheet entry data object is one net
        /// parameters source.
        /// </summary>
        public IEnumerable<Contract.INetParametersSource> GetNetParametersSources()
        {
            return DataObjects;
        }

        /// <summary>
        /// The is-true pattern turns a null or non-bool value into false instead of throwing.
        /// </summary>
        public bool IsOnReuseSheetSymbol => GetDataObjectPropertyValue("IsOnReuseSheetSymbol") is true;

        /// <summary>
        /// The getter casts lazily with Cast, so an element of another type throws only when
        /// enumerated; it returns null while DataObjectsInternal is null. The setter compares by
        /// reference and raises DataObjects only when the sequence changes.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchSheetEntryDataObject> DataObjects { get => DataObjectsInternal?.Cast<SchSheetEntryDataObject>(); set { if (DataObjectsInternal == value) { return; } DataObjectsInternal = value; OnPropertyChanged(nameof(DataObjects)); } }
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchSheetEntryDataObject);
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Sheet Entry";
        [EditorAvailable(Rt_Schematic.TObjectAttribute.eNetLabel)]
        public string Name { get => GetName(); set { if (!supressName) { try { supressName = true; SetName(value); } finally { supressName = false; } } } }
        /// <summary>
        /// DistanceFromTop is the only property here that uses the length converter.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType(nameof(SchLengthValueConverter))]
        public SmartNumericValue<int> DistanceFromTop { get => GetDistanceFromTop(); set { if (!supressDistanceFromTop) { try { supressDistanceFromTop = true; SetDistanceFromTop(value); } finally { supressDistanceFromTop = false; } } } }
        /// <summary>
        /// Unlike most properties, HarnessType has no null check on DataObjectsInternal.
        /// GetHarnessType maps a null stored value to the empty selection wrapper instead.
        /// </summary>
        public IBaseWrapper HarnessType { get => GetHarnessType(); set { if (!supressHarnessType) { try { supressHarnessType = true; SetHarnessType(value); } finally { supressHarnessType = false; } } } }
        [DisplayName("I/O Type")]
        public Rt_Schematic.TPortIO IOType { get => GetIOType(); set { if (!supressIOType) { try { supressIOType = true; SetIOType(value); } finally { supressIOType = false; } } } }
        public bool Locked { get => GetLocked(); set { if (!supressLocked) { try { supressLocked = true; SetLocked(value); } finally { supressLocked = false; } } } }
        [DisplayName("Border Color")]
        public uint Color { get => GetColor(); set { if (!supressColor) { try { supressColor = true; SetColor(value); } finally { supressColor = false; } } } }
        [DisplayName("Fill Color")]
        public uint AreaColor { get => GetAreaColor(); set { if (!supressAreaColor) { try { supressAreaColor = true; SetAreaColor(value); } finally { supressAreaColor = false; } } } }
        /// <summary>
        /// Read only: there is no setter and no guard flag.
        /// </summary>
        [DisplayName("Text Font")]
        public SchFontWrapper Font { get => GetFont(); }
        [DisplayName("Kind")]
        public Rt_Schematic.TArrowKind ArrowKind { get => GetArrowKind(); set { if (!supressArrowKind) { try { supressArrowKind = true; SetArrowKind(value); } finally { supressArrowKind = false; } } } }
        public bool HarnessTypeInferred { get => GetHarnessTypeInferred(); set { if (!supressHarnessTypeInferred) { try { supressHarnessTypeInferred = true; SetHarnessTypeInferred(value); } finally { supressHarnessTypeInferred = false; } } } }
        public string CrossRef { get => GetCrossRef(); set { if (!supressCrossRef) { try { supressCrossRef = true; SetCrossRef(value); } finally { supressCrossRef = false; } } } }
        public bool IsCrossRefHidden { get => GetIsCrossRefHidden(); set { if (!supressIsCrossRefHidden) { try { supressIsCrossRefHidden = true; SetIsCrossRefHidden(value); } finally { supressIsCrossRefHidden = false; } } } }
        public bool IsCrossRefLocked { get => GetIsCrossRefLocked(); set { if (!supressIsCrossRefLocked) { try { supressIsCrossRefLocked = true; SetIsCrossRefLocked(value); } finally { supressIsCrossRefLocked = false; } } } }
        public uint PhysicalColor { get => GetPhysicalColor(); set { if (!supressPhysicalColor) { try { supressPhysicalColor = true; SetPhysicalColor(value); } finally { supressPhysicalColor = false; } } } }
        /// <summary>
        /// PhysicalName, NetName and DifferentialPair are read only and return null when there are
        /// no data objects.
        /// </summary>
        public string PhysicalName { get => GetPhysicalName(); }
        public string NetName { get => GetNetName(); }
        public string DifferentialPair { get => GetDifferentialPair(); }
        public bool HighSpeed { get => GetHighSpeed(); set { if (!supressHighSpeed) { try { supressHighSpeed = true; SetHighSpeed(value); } finally { supressHighSpeed = false; } } } }
        public bool PowerNet { get => GetPowerNet(); set { if (!supressPowerNet) { try { supressPowerNet = true; SetPowerNet(value); } finally { supressPowerNet = false; } } } }
        /// <summary>
        /// HighSpeedValue and PowerNetValue are also refreshed by EditRule after a successful rule
        /// edit.
        /// </summary>
        [HiddenWhenPlacing]
        [ConverterType(nameof(ValueWithSIPrefixesConverter))]
        public SmartNumericValue<double> HighSpeedValue { get => GetHighSpeedValue(); set { if (!supressHighSpeedValue) { try { supressHighSpeedValue = true; SetHighSpeedValue(value); } finally { supressHighSpeedValue = false; } } } }
        [HiddenWhenPlacing]
        [ConverterType(nameof(ValueWithSIPrefixesConverter))]
        public SmartNumericValue<double> PowerNetValue { get => GetPowerNetValue(); set { if (!supressPowerNetValue) { try { supressPowerNetValue = true; SetPowerNetValue(value); } finally { supressPowerNetValue = false; } } } }
        /// <summary>
        /// Also read by ReloadCommandsTypes to decide whether the add menu tooltips are enabled.
        /// </summary>
        public bool IsReadOnly { get => GetIsReadOnly(); }
        public bool IsPhysicalColorReadOnly { get => GetIsPhysicalColorReadOnly(); }

        /// <summary>
        /// Each getter below follows this pattern. It returns a fallback (null, false, 0 or the
        /// enum default) while DataObjectsInternal is null. Otherwise it casts the value read by
        /// name directly, so a value of another type throws.
        /// </summary>
        private string GetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("Name");
        }

        /// <summary>
        /// Each setter below writes the value by name, then raises the change for the same property
        /// name.
        /// </summary>
        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }

        private SmartNumericValue<int> GetDistanceFromTop()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The value is first unboxed as int and then converted to SmartNumericValue<int>.
            // Unboxing needs an exact int: a boxed long would throw InvalidCastException, and so
            // would a null value.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("DistanceFromTop");
        }

        private void SetDistanceFromTop(SmartNumericValue<int> newValue)
        {
            // The SmartNumericValue itself is handed to the data objects, not a plain int.
            SetDataObjectPropertyValue("DistanceFromTop", newValue);
            OnPropertyChanged("DistanceFromTop");
        }

        private IBaseWrapper GetHarnessType()
        {
            // There is no DataObjectsInternal check here; a null value falls back to the empty
            // selection wrapper. A non-null value is wrapped as a harness type through
            // WrapExternalObject.
            var value = GetDataObjectPropertyValue("HarnessType");
            if (value == null)
            {
                return GetEmptySelectionForExternalListProperty("HarnessType") as IBaseWrapper;
            }

            return WrapExternalObject(value, BaseWrapperType.HarnessType);
        }

        private void SetHarnessType(IBaseWrapper newValue)
        {
            // Stores the object inside the wrapper, not the wrapper itself. A null wrapper stores
            // null.
            SetDataObjectPropertyValue("HarnessType", newValue?.WrappedObject);
            OnPropertyChanged("HarnessType");
        }

        private Rt_Schematic.TPortIO GetIOType()
        {
            if (DataObjectsInternal == null)
            {
                // The enum default is the value whose underlying number is zero.
                return default;
            }

            return (Rt_Schematic.TPortIO)GetDataObjectPropertyValue("IOType");
        }

        private void SetIOType(Rt_Schematic.TPortIO newValue)
        {
            SetDataObjectPropertyValue("IOType", newValue);
            OnPropertyChanged("IOType");
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        private uint GetColor()
        {
            if (DataObjectsInternal == null)
            {
                // Zero is the color value returned when there are no data objects. GetAreaColor
                // and GetPhysicalColor do the same.
                return 0u;
            }

            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        private uint GetAreaColor()
        {
            if (DataObjectsInternal == null)
            {
                return 0u;
            }

            return (uint)GetDataObjectPropertyValue("AreaColor");
        }

        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged("AreaColor");
        }

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // A reference-type cast, so a stored null comes back as null instead of throwing.
            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        private Rt_Schematic.TArrowKind GetArrowKind()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (Rt_Schematic.TArrowKind)GetDataObjectPropertyValue("ArrowKind");
        }

        private void SetArrowKind(Rt_Schematic.TArrowKind newValue)
        {
            SetDataObjectPropertyValue("ArrowKind", newValue);
            OnPropertyChanged("ArrowKind");
        }

        private bool GetHarnessTypeInferred()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("HarnessTypeInferred");
        }

        private void SetHarnessTypeInferred(bool newValue)
        {
            // The inferred flag is written like any other value; nothing here ties it to the
            // HarnessType property.
            SetDataObjectPropertyValue("HarnessTypeInferred", newValue);
            OnPropertyChanged("HarnessTypeInferred");
        }

        private string GetCrossRef()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("CrossRef");
        }

        private void SetCrossRef(string newValue)
        {
            SetDataObjectPropertyValue("CrossRef", newValue);
            OnPropertyChanged("CrossRef");
        }

        private bool GetIsCrossRefHidden()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsCrossRefHidden");
        }

        private void SetIsCrossRefHidden(bool newValue)
        {
            SetDataObjectPropertyValue("IsCrossRefHidden", newValue);
            OnPropertyChanged("IsCrossRefHidden");
        }

        private bool GetIsCrossRefLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsCrossRefLocked");
        }

        private void SetIsCrossRefLocked(bool newValue)
        {
            SetDataObjectPropertyValue("IsCrossRefLocked", newValue);
            OnPropertyChanged("IsCrossRefLocked");
        }

        private uint GetPhysicalColor()
        {
            if (DataObjectsInternal == null)
            {
                return 0u;
            }

            return (uint)GetDataObjectPropertyValue("PhysicalColor");
        }

        private void SetPhysicalColor(uint newValue)
        {
            SetDataObjectPropertyValue("PhysicalColor", newValue);
            OnPropertyChanged("PhysicalColor");
        }

        private string GetPhysicalName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("PhysicalName");
        }

        private string GetNetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("NetName");
        }

        private string GetDifferentialPair()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("DifferentialPair");
        }

        private bool GetHighSpeed()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("HighSpeed");
        }

        private void SetHighSpeed(bool newValue)
        {
            SetDataObjectPropertyValue("HighSpeed", newValue);
            OnPropertyChanged("HighSpeed");
        }

        private bool GetPowerNet()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("PowerNet");
        }

        private void SetPowerNet(bool newValue)
        {
            SetDataObjectPropertyValue("PowerNet", newValue);
            OnPropertyChanged("PowerNet");
        }

        private SmartNumericValue<double> GetHighSpeedValue()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The value is unboxed as double, so a boxed float or int would throw, and then
            // converted to SmartNumericValue<double>. GetPowerNetValue works the same way.
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("HighSpeedValue");
        }

        private void SetHighSpeedValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("HighSpeedValue", newValue);
            OnPropertyChanged("HighSpeedValue");
        }

        private SmartNumericValue<double> GetPowerNetValue()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("PowerNetValue");
        }

        private void SetPowerNetValue(SmartNumericValue<double> newValue)
        {
            // The raised name matches the one EditRule refreshes after a rule edit.
            SetDataObjectPropertyValue("PowerNetValue", newValue);
            OnPropertyChanged("PowerNetValue");
        }

        /// <summary>
        /// Returns false when there are no data objects, so the add menu tooltips stay disabled in
        /// that case.
        /// </summary>
        private bool GetIsReadOnly()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsReadOnly");
        }

        /// <summary>
        /// Also false when there are no data objects.
        /// </summary>
        private bool GetIsPhysicalColorReadOnly()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsPhysicalColorReadOnly");
        }
    }
}
