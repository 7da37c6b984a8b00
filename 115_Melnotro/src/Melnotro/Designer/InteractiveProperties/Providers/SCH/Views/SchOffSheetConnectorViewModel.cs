/*
 * Presents one or more selected off-sheet connectors as a single editable property set. Most
 * properties read a value by name through GetDataObjectPropertyValue from the base class, and most
 * setters write through SetDataObjectPropertyValue and then raise a change notification for that
 * property. Net classes, net parameters and net rules are handed to three collection view models
 * built in the constructor, and the suspend, resume, reload and cleanup calls are passed on to
 * those three around the base work. The constructor must create the three collection view models
 * before ReloadCommandsTypes runs, because the add-menu items take their commands from them. The
 * connector style list gains an extra custom entry that is only offered while the data reports
 * custom mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.Properties;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchOffSheetConnectorViewModel : SchGraphicalObjectViewModel, INetParametersSource
    {
        /// <summary>
        /// Copy of the shared style descriptions plus one extra custom entry, built per instance so
        /// the shared dictionary itself never receives the custom key.
        /// </summary>
        private readonly Dictionary<int, string> crossSheetConnectorStyleDescriptionWithCustom;
        /// <summary>
        /// Key of the custom entry, equal to the number of members declared in
        /// TCrossSheetConnectorStyle; for an enum with three members it is 3.
        /// </summary>
        private readonly int customCrossSheetConnectorStyle;

        /// <summary>
        /// Tells the host which behaviours apply to this view model: location editing and net
        /// parameters.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> {typeof(SchLocationBehavior), typeof(SchNetParametersBehavior)};
        }
        public SchOffSheetConnectorViewModel(INavigationSchService navigationSchService, IAnalyticsService analyticsService)
        {
            // Copying first keeps the Add below from changing
            // EnumsDescriptionUtils.CrossSheetConnectorStyleDescription for every other user of
            // that dictionary.
            crossSheetConnectorStyleDescriptionWithCustom = new Dictionary<int, string>(EnumsDescriptionUtils.CrossSheetConnectorStyleDescription);
            // Enum.GetValues returns one entry per declared member, so Length counts members, not
            // the largest value.
            customCrossSheetConnectorStyle = Enum.GetValues(typeof(TCrossSheetConnectorStyle)).Length;
            crossSheetConnectorStyleDescriptionWithCustom.Add(customCrossSheetConnectorStyle, Resources.CustomText);


            // Each collection view model gets this instance as its owner plus both services; all
            // three must exist before ReloadCommandsTypes, which reads their AddItemCommand.
            NetClassesCollectionViewModel = new(this, navigationSchService, analyticsService);
            NetParametersCollectionViewModel = new(this, navigationSchService, analyticsService);
            NetRulesCollectionViewModel = new(this, navigationSchService, analyticsService);

            // Created empty here and filled by ReloadCommandsTypes on the next line.
            AddCommands = new();            
            ReloadCommandsTypes();
        }

        /// <summary>
        /// The "is true" pattern yields false when the data value is null or not a boxed bool, so a
        /// missing value counts as not custom.
        /// </summary>
        public bool IsCustomMode => GetDataObjectPropertyValue(nameof(IsCustomMode)) is true;


        /// <summary>
        /// List source for the style picker: outside custom mode it is the shared dictionary
        /// without the custom key, so Custom cannot be picked; in custom mode the custom key is
        /// present, so the value CrossSheetStyle returns has a matching entry.
        /// </summary>
        public Dictionary<int, string> CrossSheetConnectorStyleDescription
        {
            get
            {
                if (!IsCustomMode)
                {
                    return EnumsDescriptionUtils.CrossSheetConnectorStyleDescription;
                }
                return crossSheetConnectorStyleDescriptionWithCustom;
            }
        }

        public int CrossSheetStyle
        {
            get 
            {
                // With no selection the style reads as 0 without querying any data object.
                if (DataObjectsInternal is null)
                {
                    return 0;
                }

                // Custom mode overrides the stored style, so the picker shows the custom entry
                // instead of the underlying enum value.
                if (IsCustomMode)
                {
                    return customCrossSheetConnectorStyle;
                }

                // The data value is unboxed to int, the key type of the description dictionaries.
                return (int)GetDataObjectPropertyValue(nameof(CrossSheetStyle)); 
            }

            set
            {
                // Picking the custom entry writes nothing and raises no notification, because that
                // key has no matching enum value; the data objects keep their current style.
                if (value == customCrossSheetConnectorStyle)
                {
                    return;
                }

                // The int key is cast back to the enum before it is handed to the data objects.
                SetDataObjectPropertyValue(nameof(CrossSheetStyle), (TCrossSheetConnectorStyle) value);
                OnPropertyChanged(nameof(CrossSheetStyle));
            }
        }

        /// <summary>
        /// Each of these three collections is looked up by the property's own name through nameof,
        /// so renaming a property also changes the key sent to the data objects.
        /// </summary>
        public SchParameterWrapperCollection NetParameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetParameters));
        
        public SchParameterWrapperCollection NetRules => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetRules));
        
        public SchParameterWrapperCollection NetClasses => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(NetClasses));

        /// <summary>
        /// Hook for derived classes, called by the Color setter with the incoming value before it
        /// is written; it does nothing here.
        /// </summary>
        protected virtual void ColorChanging(uint newValue)
        {
        }

        /// <summary>
        /// Adds the parameter to each selected data object and returns only the wrapper made by the
        /// last one; with an empty selection the loop does not run and null is returned.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value)
        {
            SchParameterWrapper result = null;

            foreach (var dataObject in DataObjects)
            {
                result = dataObject.AddParameter(name, value);
            }

            return result;
        }

        /// <summary>
        /// Creates the rule on the first data object only, lets the user edit it there, and only on
        /// a confirmed edit copies it to every other selected object; a cancelled edit removes the
        /// half-made rule, so no object ends up with an empty rule. Returns null when the edit was
        /// cancelled or nothing is selected.
        /// </summary>
        public SchParameterWrapper AddRule()
        {
            // Only the first object gets the fresh rule; the others receive copies after a
            // confirmed edit.
            var dataObject = DataObjects.FirstOrDefault();

            // The rule starts with an empty value, which the EditRule call below fills in.
            var result = dataObject?.AddParameter(@"Rule", string.Empty);

            if (result != null)
            {
                if (!dataObject.EditRule(result))
                {
                    dataObject.RemoveWrapper(result);
                    return null;
                }
                else
                {
                    foreach (var dataObj in DataObjects)
                    {
                        // Reference comparison skips the object that already holds the edited
                        // rule, so it does not get a second copy.
                        if (dataObject!= dataObj)
                        {
                            dataObj.AddParameterCopy(result);
                        }
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Runs the edit on every data object even after one fails, because the compound &amp;=
        /// does not short-circuit; results true, false, true give false.
        /// </summary>
        public bool EditRule(SchParameterWrapper parameter)
        {
            var success = true;

            foreach (var dataObject in DataObjects)
            {
                success &= dataObject.EditRule(parameter);
            }
            if (!success) 
                return false;
            
            // Only after every edit succeeds are these two values re-announced, so bound views
            // read them again from the data objects.
            OnPropertyChanged(nameof(PowerNetValue));
            OnPropertyChanged(nameof(HighSpeedValue));
            return true;
        }

        public string WireDisabledSettingText => @"To use this setting, attach a Parameter Set directly to the Wire";
        /// <summary>
        /// True when automatic cross references are turned off.
        /// </summary>
        public bool ShowCrossRefLocked => SchFeaturesHelper.IsAutomaticCrossReferencesEnabled() == false;

        /// <summary>
        /// Passes the same wrapper instance to the RemoveWrapper of every selected data object.
        /// </summary>
        public void RemoveWrapper(SchParameterWrapper wrapper)
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.RemoveWrapper(wrapper);
            }
        }

        public bool IsLocketByImportToConstraintManager => false;
        [HiddenWhenPlacing] public SchNetClassesCollectionViewModel NetClassesCollectionViewModel { get; }

        [HiddenWhenPlacing] public SchNetParametersCollectionViewModel NetParametersCollectionViewModel { get; }

        [HiddenWhenPlacing] public SchNetRulesCollectionViewModel NetRulesCollectionViewModel { get; }


        /// <summary>
        /// Suspends the base commands first and then the commands of all three collection view
        /// models; ResumeCommands follows the same order.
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
        /// Each collection that holds items saves its selection and is cleared before the base
        /// reload; a collection without items skips that step but is still notified and asked to
        /// restore afterwards.
        /// </summary>
        protected override void OnReload()
        {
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
            
            // The base reload runs between clearing and notifying, so the collections hold none of
            // their old items while the data is reloaded.
            base.OnReload();

            NetClassesCollectionViewModel.NotifyPropertiesChanged();
            NetParametersCollectionViewModel.NotifyPropertiesChanged();
            NetRulesCollectionViewModel.NotifyPropertiesChanged();
            
            // Restoring comes last, after the notifications, so saved selections are applied once
            // the collections have announced their new state.
            NetClassesCollectionViewModel.RestoreSelectedItems();
            NetParametersCollectionViewModel.RestoreSelectedItems();
            NetRulesCollectionViewModel.RestoreSelectedItems();
        }

        /// <summary>
        /// Collection items are disposed before the base cleanup, with null passed as the single
        /// argument of DisposeItems.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            NetClassesCollectionViewModel.DisposeItems(null);
            NetParametersCollectionViewModel.DisposeItems(null);
            NetRulesCollectionViewModel.DisposeItems(null);
            
            base.ImmediateCleanupWrappers();
        }

        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Rebuilds the add menu from scratch; the Clear call keeps a second run from duplicating
        /// the three entries.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            // Each entry uses the AddItemCommand of its collection view model, and all three share
            // the wire setting text as tooltip.
            AddCommands.Add(new MenuItem
            {
                Header = Resources.NetClassText,
                Command = NetClassesCollectionViewModel.AddItemCommand,
                ToolTip = WireDisabledSettingText
            });
            AddCommands.Add(new MenuItem
            {
                Header = Resources.ParameterText,
                Command = NetParametersCollectionViewModel.AddItemCommand,
                ToolTip = WireDisabledSettingText
            });
            AddCommands.Add(new MenuItem
            {
                Header = Resources.RuleText,
                Command = NetRulesCollectionViewModel.AddItemCommand,
                ToolTip = WireDisabledSettingText
            });

            // Tooltips stay visible on disabled items but are enabled only when IsReadOnly is true
            // at the moment of this call; the value is read once, so later changes to IsReadOnly
            // do not reach the tooltips unless this method runs again.
            foreach (var menuItem in AddCommands)
            {
                ToolTipService.SetShowOnDisabled(menuItem, true);
                ToolTipService.SetIsEnabled(menuItem, IsReadOnly);
            }
        }

        /// <summary>
        /// Hands out the selected connector data objects as net parameter sources; this is null
        /// when DataObjectsInternal is null.
        /// </summary>
        public IEnumerable<Contract.INetParametersSource> GetNetParametersSources()
        {
            return DataObjects;
        }

        /// <summary>
        /// Only the Text property gets a post-processing converter; every other property name
        /// returns null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Text))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchOffSheetConnectorDataObject);

        [ViewGeneratorIgnore]
        public new IEnumerable<SchOffSheetConnectorDataObject> DataObjects

        {
            get => base.DataObjectsInternal?.Cast<SchOffSheetConnectorDataObject>();
            set
            {
                // Reference check against the stored sequence skips the write and the notification
                // when the same instance is assigned again.
                if (base.DataObjectsInternal == value)
                {
                    return;
                }

                base.DataObjectsInternal = value;
                OnPropertyChanged(@"DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return @"Off Sheet Connector"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Text);

        /// <summary>
        /// Formatted by the length converter; the getter returns null when nothing is selected.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                // The flag makes a nested set of X during SetX, such as one triggered by a change
                // notification that writes back, return without writing again; finally clears the
                // flag even when SetX throws.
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

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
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

        public TRotationBy90 Rotation
        {
            get { return GetRotation(); }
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

        private void OnColorChanging(uint newValue)
        {
            ColorChanging(newValue);
        }

        public uint Color
        {
            get { return GetColor(); }
            set
            {
                if (!supressColor)
                {
                    // The hook runs only when the setter is not already re-entered, before the
                    // guard is set and before the value reaches the data objects.
                    OnColorChanging(value);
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

        /// <summary>
        /// Shown with the label Net and edited in the schematic text editor; its value is
        /// post-processed by SpecialSymbolConverter, as chosen in GetPostprocessValueConverter.
        /// </summary>
        [EditorAvailable(SchTextEditor.SchTextEditorId)]
        [DisplayName(@"Net")]
        public string Text
        {
            get { return GetText(); }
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

        public bool Locked
        {
            get { return GetLocked(); }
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

        public string CrossRef
        {
            get { return GetCrossRef(); }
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
            get { return GetIsCrossRefHidden(); }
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
            get { return GetIsCrossRefLocked(); }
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

        public uint PhysicalColor
        {
            get { return GetPhysicalColor(); }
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
        /// PhysicalName, NetName and DifferentialPair have getters only, so they cannot be written
        /// through this class.
        /// </summary>
        public string PhysicalName
        {
            get { return GetPhysicalName(); }
        }

        public string NetName
        {
            get { return GetNetName(); }
        }

        public string DifferentialPair
        {
            get { return GetDifferentialPair(); }
        }

        public bool HighSpeed
        {
            get { return GetHighSpeed(); }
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
            get { return GetPowerNet(); }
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
        /// Formatted with SI prefixes; EditRule re-announces this value and PowerNetValue after a
        /// successful rule edit.
        /// </summary>
        [ConverterType("ValueWithSIPrefixesConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> HighSpeedValue
        {
            get { return GetHighSpeedValue(); }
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

        [ConverterType("ValueWithSIPrefixesConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> PowerNetValue
        {
            get { return GetPowerNetValue(); }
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
        /// Also read by ReloadCommandsTypes to decide whether the add-menu tooltips are enabled.
        /// </summary>
        public bool IsReadOnly
        {
            get { return GetIsReadOnly(); }
        }

        public bool IsPhysicalColorReadOnly
        {
            get { return GetIsPhysicalColorReadOnly(); }
        }

        /// <summary>
        /// Double cast: the data value is unboxed to int, which needs a boxed int, and then
        /// converted to SmartNumericValue&lt;int&gt;; with no selection null is returned.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (base.DataObjectsInternal is null)
            {
                return null;
            }

            return (SmartNumericValue<int>) (int)GetDataObjectPropertyValue(@"X");
        }

        /// <summary>
        /// Writes X to the data objects through the base helper, then announces X so bindings read
        /// it again through GetX.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(@"X", newValue);
            OnPropertyChanged(@"X");
        }


        private SmartNumericValue<int> GetY()
        {
            if (base.DataObjectsInternal is null)
            {
                return null;
            }

            return (SmartNumericValue<int>) (int)GetDataObjectPropertyValue(@"Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(@"Y", newValue);
            OnPropertyChanged(@"Y");
        }


        /// <summary>
        /// With no selection this gives eRotate0 rather than null, since the enum type cannot hold
        /// null.
        /// </summary>
        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal is null)
            {
                return TRotationBy90.eRotate0;
            }

            return (TRotationBy90)GetDataObjectPropertyValue(@"Rotation");
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(@"Rotation", newValue);
            OnPropertyChanged(@"Rotation");
        }


        /// <summary>
        /// With no selection the colour reads as 0.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal is null)
            {
                return 0;
            }

            return (uint)GetDataObjectPropertyValue(@"Color");
        }

        /// <summary>
        /// Called only from the Color setter, after the ColorChanging hook has already seen the
        /// value.
        /// </summary>
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(@"Color", newValue);
            OnPropertyChanged(@"Color");
        }


        /// <summary>
        /// With no selection null is returned, like the other string getters below.
        /// </summary>
        private string GetText()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(@"Text");
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(@"Text", newValue);
            OnPropertyChanged(@"Text");
        }


        private bool GetLocked()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(@"Locked", newValue);
            OnPropertyChanged(@"Locked");
        }


        private string GetCrossRef()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(@"CrossRef");
        }

        private void SetCrossRef(string newValue)
        {
            SetDataObjectPropertyValue(@"CrossRef", newValue);
            OnPropertyChanged(@"CrossRef");
        }


        private bool GetIsCrossRefHidden()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"IsCrossRefHidden");
        }

        private void SetIsCrossRefHidden(bool newValue)
        {
            SetDataObjectPropertyValue(@"IsCrossRefHidden", newValue);
            OnPropertyChanged(@"IsCrossRefHidden");
        }


        private bool GetIsCrossRefLocked()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"IsCrossRefLocked");
        }

        private void SetIsCrossRefLocked(bool newValue)
        {
            SetDataObjectPropertyValue(@"IsCrossRefLocked", newValue);
            OnPropertyChanged(@"IsCrossRefLocked");
        }
       

        /// <summary>
        /// Same pattern as GetColor: 0 with no selection, otherwise an unboxed uint.
        /// </summary>
        private uint GetPhysicalColor()
        {
            if (DataObjectsInternal is null)
            {
                return 0;
            }

            return (uint)GetDataObjectPropertyValue(@"PhysicalColor");
        }

        private void SetPhysicalColor(uint newValue)
        {
            SetDataObjectPropertyValue(@"PhysicalColor", newValue);
            OnPropertyChanged(@"PhysicalColor");
        }


        private string GetPhysicalName()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(@"PhysicalName");
        }


        private string GetNetName()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(@"NetName");
        }


        private string GetDifferentialPair()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(@"DifferentialPair");
        }


        private bool GetHighSpeed()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"HighSpeed");
        }

        private void SetHighSpeed(bool newValue)
        {
            SetDataObjectPropertyValue(@"HighSpeed", newValue);
            OnPropertyChanged(@"HighSpeed");
        }


        private bool GetPowerNet()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"PowerNet");
        }

        private void SetPowerNet(bool newValue)
        {
            SetDataObjectPropertyValue(@"PowerNet", newValue);
            OnPropertyChanged(@"PowerNet");
        }


        /// <summary>
        /// Same double cast as GetX but with double, so the stored value must be a boxed double.
        /// </summary>
        private SmartNumericValue<double> GetHighSpeedValue()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (SmartNumericValue<double>) (double)GetDataObjectPropertyValue(@"HighSpeedValue");
        }

        /// <summary>
        /// Writes the value and announces it; EditRule also announces it after rule edits.
        /// </summary>
        private void SetHighSpeedValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(@"HighSpeedValue", newValue);
            OnPropertyChanged(@"HighSpeedValue");
        }


        private SmartNumericValue<double> GetPowerNetValue()
        {
            if (DataObjectsInternal is null)
            {
                return null;
            }

            return (SmartNumericValue<double>) (double)GetDataObjectPropertyValue(@"PowerNetValue");
        }

        private void SetPowerNetValue(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(@"PowerNetValue", newValue);
            OnPropertyChanged(@"PowerNetValue");
        }


        /// <summary>
        /// False with no selection, so the add-menu tooltips stay disabled when ReloadCommandsTypes
        /// runs without data objects.
        /// </summary>
        private bool GetIsReadOnly()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"IsReadOnly");
        }


        /// <summary>
        /// False with no selection, like the other bool getters here.
        /// </summary>
        private bool GetIsPhysicalColorReadOnly()
        {
            if (DataObjectsInternal is null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(@"IsPhysicalColorReadOnly");
        }
        
        /// <summary>
        /// One re-entrancy flag per writable property; each is true only while its own setter is
        /// writing and is reset in finally.
        /// </summary>
        private bool supressX = false;
        private bool supressY = false;
        private bool supressRotation = false;
        private bool supressColor = false;
        private bool supressText = false;
        private bool supressLocked = false;
        private bool supressCrossRef = false;
        private bool supressIsCrossRefHidden = false;
        private bool supressIsCrossRefLocked = false;
        private bool supressPhysicalColor = false;
        private bool supressHighSpeed = false;
        private bool supressPowerNet = false;
        private bool supressHighSpeedValue = false;
        private bool supressPowerNetValue = false;
    }
}
