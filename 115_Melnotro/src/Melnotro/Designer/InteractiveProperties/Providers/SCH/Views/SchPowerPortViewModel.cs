/*
 * Exposes the editable properties of one or more selected power-port data objects to a property
 * panel. Values are read through GetDataObjectPropertyValue and written through
 * SetDataObjectPropertyValue, both keyed by the property name over DataObjectsInternal. The
 * constructor builds three collection view models for net classes, parameters and rules, with this
 * instance as their source. Their commands, reload, selection and disposal are then driven from
 * the overrides here. Parameter and rule changes are applied to every object in DataObjects. The
 * power-object style list gains one extra custom entry, shown only while the objects report custom
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.Properties;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// The constructor passes this instance to each collection view model. AddParameter, AddRule,
    /// EditRule and RemoveWrapper apply one change across every selected data object.
    /// </summary>
    [WarmUp]
    [MarkPropertiesToViewUpdate]
    public class SchPowerPortViewModel : SchGraphicalObjectViewModel, INetParametersSource
    {
        /// <summary>
        /// Holds a copy of the shared style descriptions plus the custom entry.
        /// PowerObjectStyleDescription returns it only in custom mode.
        /// </summary>
        private readonly Dictionary<int, string> powerObjectStyleDescriptionWithCustom;
        /// <summary>
        /// Key of the custom entry, equal to the number of TPowerObjectStyle members. For example,
        /// with five members numbered 0 to 4 the key is 5. Style returns this key in custom mode,
        /// and its setter ignores it.
        /// </summary>
        private readonly int customPowerObjectStyle;

        public SchPowerPortViewModel(
            INavigationSchService navigationSchService,
            IAnalyticsService analyticsService)
        {
            // The copy constructor keeps the Add below from altering the shared static table.
            // Dictionary.Add throws if the copied table already holds the key computed on the next
            // line.
            powerObjectStyleDescriptionWithCustom = new Dictionary<int, string>(EnumsDescriptionUtils.PowerObjectStyleDescription);
            customPowerObjectStyle = Enum.GetValues(typeof(Rt_Schematic.TPowerObjectStyle)).Length;
            powerObjectStyleDescriptionWithCustom.Add(customPowerObjectStyle, Resources.CustomText);

            // These three must exist before ReloadCommandsTypes runs, because it reads each one's
            // AddItemCommand.
            NetClassesCollectionViewModel = new SchNetClassesCollectionViewModel(this, navigationSchService, analyticsService);
            NetParametersCollectionViewModel = new SchNetParametersCollectionViewModel(this, navigationSchService, analyticsService);
            NetRulesCollectionViewModel = new SchNetRulesCollectionViewModel(this, navigationSchService, analyticsService);

            // The collection is created once and only refilled by ReloadCommandsTypes, so a
            // binding to the same instance stays valid.
            AddCommands = new ObservableCollection<MenuItem>();
            ReloadCommandsTypes();
        }

        /// <summary>
        /// Chooses the list for the style picker. Outside custom mode the shared table is returned
        /// unchanged, so the custom entry cannot be offered or picked.
        /// </summary>
        public Dictionary<int, string> PowerObjectStyleDescription
        {
            get
            {
                if (!IsCustomMode)
                {
                    return EnumsDescriptionUtils.PowerObjectStyleDescription;
                }
                return powerObjectStyleDescriptionWithCustom;
            }
        }
        /// <summary>
        /// Each collection is read from the data-object property of the same name via nameof.
        /// Renaming one of these properties therefore changes the key that is looked up.
        /// </summary>
        public SchParameterWrapperCollection NetParameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetParameters));

        public SchParameterWrapperCollection NetRules => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetRules));

        public SchParameterWrapperCollection NetClasses => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetClasses));

        /// <summary>
        /// Adds the parameter to every data object and returns the wrapper created by the last one.
        /// With no data objects it returns null. DataObjects must be set, because a null sequence
        /// cannot be enumerated.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value)
        {
            SchParameterWrapper added = null;

            foreach (var schPowerPortDataObject in DataObjects)
            {
                added = schPowerPortDataObject.AddParameter(name, value);
            }

            return added;
        }

        /// <summary>
        /// Creates the rule on the first data object only and opens EditRule there. Only after the
        /// edit is confirmed is the edited rule copied to the others. Each object then ends up with
        /// the same content, and the user sees a single edit prompt.
        /// </summary>
        public SchParameterWrapper AddRule()
        {
            var firstDao = DataObjects.FirstOrDefault();
            // Null when there are no data objects. Execution then skips to the final return, which
            // yields null.
            var rule = firstDao?.AddParameter("Rule", string.Empty);

            if (rule != null)
            {
                var result = firstDao.EditRule(rule);
                // If the edit is not confirmed, the new rule is removed from the first object and
                // no copies are made. The caller then gets null.
                if (!result)
                {
                    firstDao.RemoveWrapper(rule);
                    return null;
                }

                // The first object already holds the rule, so it is skipped. Every other object
                // receives a copy through AddParameterCopy rather than sharing the same wrapper
                // instance.
                foreach (var schPowerPortDataObject in DataObjects)
                {
                    if (firstDao != schPowerPortDataObject)
                    {
                        schPowerPortDataObject.AddParameterCopy(rule);
                    }
                }
            }

            return rule;
        }

        /// <summary>
        /// Calls EditRule on every data object. The &amp;= operator evaluates its right side every
        /// time, so no object is skipped after a failure. For example, with three objects where the
        /// second returns false, all three are still called, the result is false and no change
        /// notification is raised.
        /// </summary>
        public bool EditRule(SchParameterWrapper parameter)
        {
            var result = true;
            foreach (var schPowerPortDataObject in DataObjects)
            {
                result &= schPowerPortDataObject.EditRule(parameter);
            }
            // On any failure the method returns before notifying, so the views keep their current
            // values.
            if (!result)
            {
                return false;
            }
            // After a successful edit, bound views re-read these two values. With no data objects
            // the loop does nothing, result stays true, and both notifications still fire.
            OnPropertyChanged(nameof(PowerNetValue));
            OnPropertyChanged(nameof(HighSpeedValue));
            return result;
        }
        /// <summary>
        /// Same wording as the tooltips set on the three add-menu items in ReloadCommandsTypes.
        /// </summary>
        public string WireDisabledSettingText => "To use this setting, attach a Parameter Set directly to the Wire";

        /// <summary>
        /// Passes the same wrapper instance to each data object in turn. Like AddParameter, it
        /// requires DataObjects to be set.
        /// </summary>
        public void RemoveWrapper(SchParameterWrapper wrapper)
        {
            foreach (var schPowerPortDataObject in DataObjects)
            {
                schPowerPortDataObject.RemoveWrapper(wrapper);
            }
        }

        [HiddenWhenPlacing]
        public SchNetClassesCollectionViewModel NetClassesCollectionViewModel { get; }
        [HiddenWhenPlacing]
        public SchNetParametersCollectionViewModel NetParametersCollectionViewModel { get; }
        [HiddenWhenPlacing]
        public SchNetRulesCollectionViewModel NetRulesCollectionViewModel { get; }

        public bool IsLocketByImportToConstraintManager => false;

        /// <summary>
        /// Menu items for adding a net class, parameter or rule. Each item's Command is the
        /// matching collection view model's AddItemCommand.
        /// </summary>
        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Clears before adding, so a repeated call leaves exactly three items rather than
        /// accumulating duplicates.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            AddCommands.Add(new MenuItem()
            {
                Header = Resources.NetClassText,
                Command = NetClassesCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire"
            });
            AddCommands.Add(new MenuItem()
            {
                Header = Resources.ParameterText,
                Command = NetParametersCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire"
            });
            AddCommands.Add(new MenuItem()
            {
                Header = Resources.RuleText,
                Command = NetRulesCollectionViewModel.AddItemCommand,
                ToolTip = "To use this setting, attach a Parameter Set directly to the Wire"
            });

            // ShowOnDisabled lets the tooltip appear even when the item's command is disabled. The
            // tooltip is enabled only when IsReadOnly is true. IsReadOnly is read once here and
            // returns false while DataObjectsInternal is null.
            foreach (var menuItem in AddCommands)
            {
                ToolTipService.SetShowOnDisabled(menuItem, true);
                ToolTipService.SetIsEnabled(menuItem, IsReadOnly);
            }
        }

        public bool SchPowerPortImage
        {
            get;
            set;
        }

        /// <summary>
        /// Behaviors attached alongside this view model: location handling and net-parameter
        /// handling.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SchLocationBehavior),
                typeof(SchNetParametersBehavior)
            };
        }

        /// <summary>
        /// Only Text gets a postprocess converter. Every other property name yields null, meaning
        /// no converter.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Text))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        /// <summary>
        /// Suspends the base commands first, then each collection's. ResumeCommands below reverses
        /// this in the same order, so both must be kept in step when a collection is added.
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
        /// Each collection that has items saves its selection and is cleared before the base
        /// reload. After the reload, every collection raises its change notifications before
        /// selections are restored. Restoring runs for all three even if nothing was saved for one
        /// of them.
        /// </summary>
        protected override void OnReload()
        {
            if(NetClassesCollectionViewModel.IsItems)
            {
                NetClassesCollectionViewModel.SaveSelectedItems();
                NetClassesCollectionViewModel.ClearItems();
            }
            if(NetParametersCollectionViewModel.IsItems)
            {
                NetParametersCollectionViewModel.SaveSelectedItems();
                NetParametersCollectionViewModel.ClearItems();
            }
            if(NetRulesCollectionViewModel.IsItems)
            {
                NetRulesCollectionViewModel.SaveSelectedItems();
                NetRulesCollectionViewModel.ClearItems();
            }
            // The base reload runs between clearing and notifying, so the collections are rebuilt
            // against freshly loaded data.
            base.OnReload();
            NetClassesCollectionViewModel.NotifyPropertiesChanged();
            NetParametersCollectionViewModel.NotifyPropertiesChanged();
            NetRulesCollectionViewModel.NotifyPropertiesChanged();
            NetClassesCollectionViewModel.RestoreSelectedItems();
            NetParametersCollectionViewModel.RestoreSelectedItems();
            NetRulesCollectionViewModel.RestoreSelectedItems();
        }
        
        /// <summary>
        /// Disposes the collection items before the base cleanup runs, so the items are released
        /// before the wrappers beneath them.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            NetClassesCollectionViewModel.DisposeItems(null);  
            NetParametersCollectionViewModel.DisposeItems(null);
            NetRulesCollectionViewModel.DisposeItems(null);
            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Exposes the data objects themselves as the net-parameter sources. The result is null
        /// when DataObjectsInternal is null.
        /// </summary>
        public IEnumerable<Contract.INetParametersSource> GetNetParametersSources()
        {
            return DataObjects;
        }

        /// <summary>
        /// False when there are no data objects. Otherwise it unboxes the merged value, which must
        /// be a boxed bool.
        /// </summary>
        public bool IsCustomMode 
        { 
            get
            {
                if (DataObjectsInternal == null)
                    return false;
                return (bool)GetDataObjectPropertyValue(nameof(IsCustomMode));
            }
        }
        /// <summary>
        /// In custom mode the getter returns the custom key rather than the stored style, so the
        /// picker shows the custom entry.
        /// </summary>
        [UseInViewUpdate]
        public int Style
        {
            get
            {
                // Zero when there are no data objects.
                if (DataObjectsInternal == null)
                    return 0;
                if (IsCustomMode)
                {
                    return customPowerObjectStyle;
                }
                return (int)GetDataObjectPropertyValue(nameof(Style));
            }
            set
            {
                // The custom key is not a TPowerObjectStyle member, so choosing it writes nothing
                // and raises no notification.
                if (value == customPowerObjectStyle)
                {
                    return;
                }
                // The int is cast to the enum before writing. Unlike the other setters, there is
                // no re-entry guard here.
                SetDataObjectPropertyValue(nameof(Style), (TPowerObjectStyle)value);
                OnPropertyChanged(nameof(Style));
            }
        }
        
        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchPowerPortDataObject);
            }
        }

        /// <summary>
        /// Cast is lazy, so a non-power-port element fails only when the sequence is enumerated.
        /// The setter compares references and skips the assignment and notification when the same
        /// instance is set again.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchPowerPortDataObject> DataObjects
        {
            get
            {
                return DataObjectsInternal?.Cast<SchPowerPortDataObject>();
            }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Power Port";
        
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Text);
        
        /// <summary>
        /// One flag per settable property. Each flag is raised while that property's setter runs,
        /// so a nested assignment to the same property during the write is dropped. The finally
        /// blocks clear the flag even if the write throws.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressRotation;
        private bool supressColor;
        private bool supressShowNetName;
        private bool supressLocked;
        private bool supressText;
        private bool supressPhysicalColor;
        private bool supressHighSpeed;
        private bool supressPowerNet;
        private bool supressHighSpeedValue;
        private bool supressPowerNetValue;
          
        /// <summary>
        /// The getter returns null with no data objects. The setter writes to all of them through
        /// SetX.
        /// </summary>
        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        [UseInViewUpdate]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                // A second assignment arriving while SetX is still running falls through here and
                // does nothing.
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }
        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        [UseInViewUpdate]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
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
        /// <summary>
        /// With no data objects the getter returns the enum's default value.
        /// </summary>
        [UseInViewUpdate]
        public TRotationBy90 Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }
     
        /// <summary>
        /// With no data objects this reads as 0.
        /// </summary>
        [UseInViewUpdate]
        public uint Color
        {
            get
            {
                return GetColor();
            }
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
        [UseInViewUpdate]
        public bool ShowNetName
        {
            get
            {
                return GetShowNetName();
            }
            set
            {
                if (!supressShowNetName)
                {
                    try
                    {
                        supressShowNetName = true;
                        SetShowNetName(value);
                    }
                    finally
                    {
                        supressShowNetName = false;
                    }
                }
            }
        }
        [UseInViewUpdate]
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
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
        /// <summary>
        /// Text is the default focused property and the only one given SpecialSymbolConverter by
        /// GetPostprocessValueConverter.
        /// </summary>
        [UseInViewUpdate]
        [EditorAvailable(TObjectAttribute.eObjectPowerPort)]
        public string Text
        {
            get
            {
                return GetText();
            }
            set
            {
                if (!supressText)
                {
                    try
                    {
                        supressText = true;
                        SetText(value);
                    }
                    finally
                    {
                        supressText = false;
                    }
                }
            }
        }
        /// <summary>
        /// Read-only here. The wrapper is returned as stored and is null when there are no data
        /// objects.
        /// </summary>
        [UseInViewUpdate]
        public SchFontWrapper Font
        {
            get
            {
                return GetFont();
            }
        }
        /// <summary>
        /// Settable, but IsPhysicalColorReadOnly is exposed separately for the view to consult.
        /// </summary>
        [UseInViewUpdate]
        public uint PhysicalColor
        {
            get
            {
                return GetPhysicalColor();
            }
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
        /// PhysicalName, NetName and DifferentialPair have getters only, each null when there are
        /// no data objects.
        /// </summary>
        [UseInViewUpdate]
        public string PhysicalName
        {
            get
            {
                return GetPhysicalName();
            }
        }
        [UseInViewUpdate]
        public string NetName
        {
            get
            {
                return GetNetName();
            }
        }
        [UseInViewUpdate]
        public string DifferentialPair
        {
            get
            {
                return GetDifferentialPair();
            }
        }
        [UseInViewUpdate]
        public bool HighSpeed
        {
            get
            {
                return GetHighSpeed();
            }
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
        [UseInViewUpdate]
        public bool PowerNet
        {
            get
            {
                return GetPowerNet();
            }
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
        /// EditRule raises a change notification for this property after a successful rule edit, as
        /// it does for PowerNetValue.
        /// </summary>
        [HiddenWhenPlacing]
        [ConverterType("ValueWithSIPrefixesConverter")]
        [UseInViewUpdate]
        public SmartNumericValue<double> HighSpeedValue
        {
            get
            {
                return GetHighSpeedValue();
            }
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

        [HiddenWhenPlacing]
        [ConverterType("ValueWithSIPrefixesConverter")]
        [UseInViewUpdate]
        public SmartNumericValue<double> PowerNetValue
        {
            get
            {
                return GetPowerNetValue();
            }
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
        /// Also read by ReloadCommandsTypes to enable or disable the add-menu tooltips.
        /// </summary>
        [UseInViewUpdate]
        public bool IsReadOnly
        {
            get
            {
                return GetIsReadOnly();
            }
        }
        [UseInViewUpdate]
        public bool IsPhysicalColorReadOnly
        {
            get
            {
                return GetIsPhysicalColorReadOnly();
            }
        }

        /// <summary>
        /// The stored value is unboxed as int, so it must be a boxed int. The result is then
        /// converted to SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            return (int)GetDataObjectPropertyValue(nameof(X));
        }

        /// <summary>
        /// Writes to the data objects first and then notifies, so a handler reading X sees the new
        /// value.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// default(TRotationBy90) is the enum's zero value.
        /// </summary>
        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
                return default(TRotationBy90);
            return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// The stored value must be a boxed uint for this unboxing to succeed.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal == null)
                return (uint)0;

            return (uint)GetDataObjectPropertyValue(nameof(Color));
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        private bool GetShowNetName()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(ShowNetName));
        }

        private void SetShowNetName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowNetName), newValue);
            OnPropertyChanged(nameof(ShowNetName));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        /// <summary>
        /// Null when there are no data objects. Otherwise the stored value is cast directly to
        /// string.
        /// </summary>
        private string GetText()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(Text));
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Text), newValue);
            OnPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Nothing in this class writes Font, so no setter helper exists.
        /// </summary>
        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
        }

        private uint GetPhysicalColor()
        {
            if (DataObjectsInternal == null)
                return (uint)0;
            return (uint)GetDataObjectPropertyValue(nameof(PhysicalColor));
        }

        private void SetPhysicalColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(PhysicalColor), newValue);
            OnPropertyChanged(nameof(PhysicalColor));
        }

        private string GetPhysicalName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(PhysicalName));
        }

        private string GetNetName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(NetName));
        }

        private string GetDifferentialPair()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(DifferentialPair));
        }

        private bool GetHighSpeed()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(HighSpeed));
        }

        private void SetHighSpeed(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(HighSpeed), newValue);
            OnPropertyChanged(nameof(HighSpeed));
        }

        private bool GetPowerNet()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(PowerNet));
        }

        private void SetPowerNet(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(PowerNet), newValue);
            OnPropertyChanged(nameof(PowerNet));
        }

        /// <summary>
        /// The stored value must be a boxed double. It is then converted to
        /// SmartNumericValue&lt;double&gt;, with null returned when there are no data objects.
        /// </summary>
        private SmartNumericValue<double> GetHighSpeedValue()
        {
            if (DataObjectsInternal == null)
                return null;
            return (double)GetDataObjectPropertyValue(nameof(HighSpeedValue));
        }

        private void SetHighSpeedValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(HighSpeedValue), newValue);
            OnPropertyChanged(nameof(HighSpeedValue));
        }

        private SmartNumericValue<double> GetPowerNetValue()
        {
            if (DataObjectsInternal == null)
                return null;
            return (double)GetDataObjectPropertyValue(nameof(PowerNetValue));
        }

        private void SetPowerNetValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(PowerNetValue), newValue);
            OnPropertyChanged(nameof(PowerNetValue));
        }

        /// <summary>
        /// False with no data objects. In that state ReloadCommandsTypes leaves the add-menu
        /// tooltips disabled.
        /// </summary>
        private bool GetIsReadOnly()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(IsReadOnly));
        }

        /// <summary>
        /// False with no data objects, otherwise the stored value unboxed as bool.
        /// </summary>
        private bool GetIsPhysicalColorReadOnly()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(IsPhysicalColorReadOnly));
        }
    }
}
