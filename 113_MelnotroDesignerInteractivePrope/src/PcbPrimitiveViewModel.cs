/*
 * Exposes the properties of a selection of PCB primitives to a property view, reading and writing
 * each value by name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue over DataObjectsInternal. Each data property setter raises a guard
 * flag while it writes and then raises its own change notification. Paste mask expansion is shown
 * as one editable text in either length or percent form, plus a read-only text in the other form.
 * While placing, Layer writes go to ActiveLayer. Two cached commands pass the current DataObjects
 * to the injected navigation service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using PCB;
using RT_PCB;
// ReSharper disable once CheckNamespace
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbPrimitiveViewModel : BasePcbViewModel
    {
        /// <summary>
        /// Used twice: its position marks input as a percent, and every occurrence is stripped
        /// before the number is parsed.
        /// </summary>
        private const string PercentSymbol = "%";
        /// <summary>
        /// Receives the whole current DataObjects collection when either navigation command runs.
        /// </summary>
        private readonly INavigationPcbService navigationPcbService;
        /// <summary>
        /// One converter instance formats PasteMaskExpansion for display and parses typed text
        /// back, both against the current MeasurementSystem.
        /// </summary>
        private readonly LengthValueConverter lengthConverter;
        /// <summary>
        /// Both command fields stay null until their property is first read; after that the same
        /// command instance is returned.
        /// </summary>
        private ICommand navigateToParentComponentCommand;
        private ICommand navigateToSharedGroupCommand;

        public PcbPrimitiveViewModel(INavigationPcbService navigationPcbService)
        {
            this.navigationPcbService = navigationPcbService;
            lengthConverter = new LengthValueConverter();
        }

        /// <summary>
        /// True only when the component-lock feature is on, at least one selected object has a
        /// non-empty ParentDesignator, and the view is neither placing nor in a PCB library; a null
        /// or empty selection gives false.
        /// </summary>
        public bool IsVisibleParentComponentReferencePanel
        {
            get
            {
                if (PcbHelper.IsComponentLockPrimitives())
                {
                    var padDataObjects = DataObjects;
                    if (padDataObjects != null &&
                        padDataObjects.Any(pcbPadDataObject => !string.IsNullOrEmpty(pcbPadDataObject.ParentDesignator)))
                    {
                        return !IsPlacing && !IsInPcbLibrary;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when custom paste mask is supported, not placing, and any selected object has a
        /// shared group description or has its shared group lock primitives on that object's layer;
        /// a null shared group counts as not locked.
        /// </summary>
        public bool IsVisibleSharedGroupReferencePanel
        {
            get
            {
                if (PcbHelper.IsCustomPadPasteMaskSupported())
                {
                    var padDataObjects = DataObjects;
                    if (padDataObjects != null &&
                        padDataObjects.Any(pcbPadDataObject => !string.IsNullOrEmpty(GetSharedGroupDescription(pcbPadDataObject.SharedGroup)) || (pcbPadDataObject.SharedGroup?.GetState_PrimitiveLockOnLayer(pcbPadDataObject.Layer) ?? false)))
                    {
                        return !IsPlacing;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Depends on the parent panel being visible, so an empty selection stops before Any runs;
        /// a null wrapped object or component yields null, which "== true" treats as unlocked.
        /// </summary>
        public bool IsLockPrimitive
        {
            get
            {
                return PcbHelper.IsComponentLockPrimitives() && IsVisibleParentComponentReferencePanel &&
                       DataObjects.Any(padDataObject => padDataObject.WrappedPcbObject?.GetState_Component()?.GetState_PrimitiveLock() == true);
            }
        }

        public string ParentDesignator
        {
            // Reads the first object only when the base reports the value as defined; otherwise
            // shows the literal "N/A".
            get => IsPropertyValueDefined("ParentDesignator") ? DataObjects?.FirstOrDefault()?.ParentDesignator : "N/A";
        }

        public string SharedGroupName
        {
            // Builds the name from the first object's shared group, so it follows the same "N/A"
            // rule as ParentDesignator.
            get => IsPropertyValueDefined("SharedGroupName") ? GetSharedGroupDescription(DataObjects?.FirstOrDefault()?.SharedGroup) : "N/A";
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToParentComponentCommand
        {
            // The lambda's string parameter is ignored by both the execute and the can-execute
            // handler.
            get => navigateToParentComponentCommand ??= new RelayCommand<string>(NavigateToParentComponent, CanNavigateToParentComponent);
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToSharedGroupCommand
        {
            get => navigateToSharedGroupCommand ??= new RelayCommand<string>(NavigateToSharedGroup, CanNavigateToSharedGroup);
        }

        /// <summary>
        /// Disabled in dialog mode or when ParentDesignator is not defined for the selection.
        /// </summary>
        bool CanNavigateToParentComponent(string obj)
        {
            return !IsDialogMode && IsPropertyValueDefined("ParentDesignator");
        }

        void NavigateToParentComponent(string parameterName)
        {
            navigationPcbService.NavigateToParameterParent(DataObjects);
        }

        /// <summary>
        /// Same rule as the parent command, keyed on SharedGroupName.
        /// </summary>
        bool CanNavigateToSharedGroup(string obj)
        {
            return !IsDialogMode && IsPropertyValueDefined("SharedGroupName");
        }

        void NavigateToSharedGroup(string parameterName)
        {
            navigationPcbService.NavigateToSourceOfGroup(DataObjects);
        }

        /// <summary>
        /// Layer choices come from the first data object alone; a null or non-primitive first item
        /// gives a null list rather than falling back to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case "Layer":
                    return (DataObjectsInternal?.FirstOrDefault() as PcbPrimitiveDataObject)?.GetLayerListInDisplayOrder(true, true, true, true, false, false, false, false,false);
                case "PasteMaskExpansionMode":
                    return MaskExpansionModePossibleValues;
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }
        
        /// <summary>
        /// Only Layer gets a placeholder wrapper labelled "No Layer"; any other name, ActiveLayer
        /// included, gives null.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == "Layer")
            {
                return new PcbLayerWrapper("No Layer");
            }
            return null;
        }

        /// <summary>
        /// The Layer list depends on the first data object, so it is rebuilt after every reload.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();
            UpdatePossibleValues(GetPropertyByName("Layer"));
        }
        
        /// <summary>
        /// The name match ignores case, so "layer" is redirected too; outside placing, every name
        /// goes straight to the base.
        /// </summary>
        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            if (string.Equals(propName, "Layer", StringComparison.OrdinalIgnoreCase))
            {
                if (IsPlacing == true)
                {
                    base.SetDataObjectPropertyValue("ActiveLayer", value);
                    return;
                }
            }

            base.SetDataObjectPropertyValue(propName, value);
        }

        /// <summary>
        /// Skips the Layer-to-ActiveLayer redirect above by calling the base directly, so a
        /// subclass can write Layer even while placing.
        /// </summary>
        protected virtual void SetPropertyValueDirect(string propName, object value)
        {
            base.SetDataObjectPropertyValue(propName, value);
        }

        /// <summary>
        /// Static and shared by all instances; lists every enum value except its default, so the
        /// default never appears as a choice.
        /// </summary>
        protected static readonly object[] MaskExpansionModePossibleValues = EnumValues.GetAsObjectsExcept(default(RT_PCB.TMaskExpansionMode));

        public bool PasteMaskExpansionEnabledIsDefined => IsPropertyValueDefined("PasteMaskExpansionEnabled");

        /// <summary>
        /// Both flags use the same check, so the editable and read-only texts are defined or
        /// undefined together.
        /// </summary>
        public bool PastMaskExpansionEditableTextIsDefined => IsPastMaskDefined();

        public bool PastMaskExpansionReadOnlyTextIsDefined => IsPastMaskDefined();

        public string PastMaskExpansionEditableText
        {
            // Percent mode shows the value rounded to three places with a trailing "%", e.g.
            // 12.34567 becomes "12.346%"; otherwise the length converter's text is shown.
            get => UsePercentPasteMaskExpansion ? $"{GetRoundedValue((double)PasteMaskExpansionPercent.Compute())}%" : lengthConverter.Convert(PasteMaskExpansion, MeasurementSystem)?.ToString();
            set
            {
                // EndUpdate(true) sits in finally, so the update is closed even when parsing or
                // conversion throws.
                BeginUpdate();
                try
                {
                    var strValue = value ?? string.Empty;
                    // Percent mode is chosen when the first "%" is the last character: "15%" gives
                    // index 2 equals 2, true; "%15" gives 0 against 2, false; an empty or null
                    // input gives -1 against -1, true, so it is stored as 0%.
                    UsePercentPasteMaskExpansion = strValue.IndexOf(PercentSymbol, StringComparison.Ordinal) == strValue.Length - 1;
                    if (UsePercentPasteMaskExpansion)
                    {
                        PasteMaskExpansionPercent = ConvertToPercentValue(strValue);
                    }
                    else
                    {
                        // The raw value, possibly null, is passed to ConvertBack, not the
                        // null-replaced string.
                        PasteMaskExpansion = (SmartNumericValue<int>)lengthConverter.ConvertBack(value, MeasurementSystem);
                    }
                    // Both texts show the same value in different forms, so both are notified
                    // whichever branch ran.
                    OnPropertyChanged("PastMaskExpansionEditableText");
                    OnPropertyChanged("PastMaskExpansionReadOnlyText");
                }
                finally
                {
                    EndUpdate(true);
                }
            }
        }

        public string PastMaskExpansionReadOnlyText
        {
            // Shows the opposite form from the editable text: length when in percent mode, percent
            // otherwise; empty when the values differ across the selection or there are no data
            // objects.
            get => PastMaskExpansionReadOnlyTextIsDefined && DataObjectsInternal!= null ? UsePercentPasteMaskExpansion ? lengthConverter.Convert(PasteMaskExpansion, MeasurementSystem)?.ToString() : $"{GetRoundedValue((double)PasteMaskExpansionPercent.Compute())}%" : string.Empty;
        }

        /// <summary>
        /// A null or empty selection counts as defined. Otherwise all objects must share one mode,
        /// and the value for that mode must match the first object within double.Epsilon, which in
        /// practice means exact equality.
        /// </summary>
        bool IsPastMaskDefined()
        {
            var firstObject = DataObjects?.FirstOrDefault();
            if (firstObject == null)
            {
                return true;
            }
            if (!DataObjects.All(x => (x.UsePercentPasteMaskExpansion == firstObject.UsePercentPasteMaskExpansion)))
            {
                return false;
            }

            if (!firstObject.UsePercentPasteMaskExpansion)
            {
                return DataObjects.All(x => (Math.Abs(x.PasteMaskExpansion - firstObject.PasteMaskExpansion) < double.Epsilon));
            }
            return DataObjects.All(x => (Math.Abs(x.PasteMaskExpansionPercent - firstObject.PasteMaskExpansionPercent) < double.Epsilon));
        }

        SmartNumericValue<double> ConvertToPercentValue(string strValue)
        {
            // Every "%" is removed, so "1%2" parses as 12; parsing uses the current culture.
            // "12.34567%" becomes 12.346, and text that cannot be parsed becomes 0.0.
            if (double.TryParse(strValue.Replace(PercentSymbol, string.Empty), out var value))
            {
                return new SmartNumericValue<double>(GetRoundedValue(value));
            }

            return new SmartNumericValue<double>(0.0);
        }

        double GetRoundedValue(double value, int round = 3)
        {
            // Math.Round with no mode rounds midpoints to even, so 0.0125 at three places gives
            // 0.012.
            return Math.Round(value, round);
        }
        
        /// <summary>
        /// Gives an empty string unless the shared group's owner is a pad. For a pad named "1" with
        /// no component the result is "Free-1"; with a component, this view model's
        /// ParentDesignator for the first selected object, possibly "N/A", is used as the prefix.
        /// </summary>
        string GetSharedGroupDescription(IPCB_SharedUnion group)
        {
            if (group == null || group.GetState_OwnerPrimitive() == null)
            {
                return string.Empty;
            }

            if (!(group.GetState_OwnerPrimitive() is IPCB_Pad padPrimitive))
            {
                return string.Empty;
            }

            return (group.GetState_OwnerPrimitive().GetState_Component() != null ? ParentDesignator : "Free") + "-" + padPrimitive.GetState_Name();
        }
        
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbPrimitiveDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbPrimitiveDataObject> DataObjects
        {
            // Casts each item lazily, so a non-primitive item throws only when the sequence is
            // enumerated.
            get => DataObjectsInternal?.Cast<PcbPrimitiveDataObject>();
            set
            {
                // Assigning the same collection instance does nothing and raises no notification.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Unknown PCB Primitive";

        public TMaskExpansionMode PasteMaskExpansionMode
        {
            get => GetPasteMaskExpansionMode();
            set
            {
                // A set that arrives while this property's own write is running, for example from
                // a change handler, is dropped; finally clears the flag even if the write throws.
                if (supressPasteMaskExpansionMode)
                {
                    return;
                }
                try
                {
                    supressPasteMaskExpansionMode = true;
                    SetPasteMaskExpansionMode(value);
                }
                finally
                {
                    supressPasteMaskExpansionMode = false;
                }
            }
        }

        public bool PasteMaskExpansionEnabled
        {
            get => GetPasteMaskExpansionEnabled();
            set
            {
                if (supressPasteMaskExpansionEnabled)
                {
                    return;
                }
                try
                {
                    supressPasteMaskExpansionEnabled = true;
                    SetPasteMaskExpansionEnabled(value);
                }
                finally
                {
                    supressPasteMaskExpansionEnabled = false;
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> PasteMaskExpansion
        {
            get => GetPasteMaskExpansion();
            set
            {
                if (supressPasteMaskExpansion)
                {
                    return;
                }
                try
                {
                    supressPasteMaskExpansion = true;
                    SetPasteMaskExpansion(value);
                }
                finally
                {
                    supressPasteMaskExpansion = false;
                }
            }
        }
        
        [HiddenForMultiselection]
        public bool UsePercentPasteMaskExpansion
        {
            get => GetUsePercentPasteMaskExpansion();
            set
            {
                if (supressUsePercentPasteMaskExpansion)
                {
                    return;
                }
                try
                {
                    supressUsePercentPasteMaskExpansion = true;
                    SetUsePercentPasteMaskExpansion(value);
                }
                finally
                {
                    supressUsePercentPasteMaskExpansion = false;
                }
            }
        }

        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> PasteMaskExpansionPercent
        {
            get => GetPasteMaskExpansionPercent();
            set
            {
                if (supressPasteMaskExpansionPercent)
                {
                    return;
                }
                try
                {
                    supressPasteMaskExpansionPercent = true;
                    SetPasteMaskExpansionPercent(value);
                }
                finally
                {
                    supressPasteMaskExpansionPercent = false;
                }
            }
        }
        
        [HiddenForMultiselection]
        public bool IsInPcbLibrary => GetIsInPcbLibrary();

        [PropertyGroup(1)]
        public IBaseWrapper ActiveLayer
        {
            get => GetActiveLayer();
            set
            {
                if (supressActiveLayer)
                {
                    return;
                }
                try
                {
                    supressActiveLayer = true;
                    SetActiveLayer(value);
                }
                finally
                {
                    supressActiveLayer = false;
                }
            }
        }
        
        /// <summary>
        /// One re-entry guard per property; each is true only during that property's setter.
        /// </summary>
        bool supressPasteMaskExpansionMode;
        bool supressPasteMaskExpansionEnabled;
        bool supressPasteMaskExpansion;
        bool supressUsePercentPasteMaskExpansion;
        bool supressPasteMaskExpansionPercent;
        bool supressActiveLayer;
        bool supressPropagationDelay;

        [DisplayName("Propagation Delay")]
        [ConverterType("PcbDelayValueConverter")]
        [HiddenWhenPlacing]
        public double PropagationDelay
        {
            get => GetPropagationDelay();
            set
            {
                if (supressPropagationDelay)
                {
                    return;
                }
                try
                {
                    supressPropagationDelay = true;
                    SetPropagationDelay(value);
                }
                finally
                {
                    supressPropagationDelay = false;
                }
            }
        }

        public IPCB_SharedUnion SharedGroup => GetSharedGroup();

        /// <summary>
        /// With data objects present, the base value is unboxed directly, so a null or differently
        /// typed value throws.
        /// </summary>
        TMaskExpansionMode GetPasteMaskExpansionMode()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            return (TMaskExpansionMode)GetDataObjectPropertyValue("PasteMaskExpansionMode");
        }

        void SetPasteMaskExpansionMode(TMaskExpansionMode newValue)
        {
            SetDataObjectPropertyValue("PasteMaskExpansionMode", newValue);
            OnPropertyChanged("PasteMaskExpansionMode");
        }

        bool GetPasteMaskExpansionEnabled()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue("PasteMaskExpansionEnabled");
        }

        void SetPasteMaskExpansionEnabled(bool newValue)
        {
            SetDataObjectPropertyValue("PasteMaskExpansionEnabled", newValue);
            OnPropertyChanged("PasteMaskExpansionEnabled");
        }

        SmartNumericValue<int> GetPasteMaskExpansion()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            // Unboxes to int first and then converts to SmartNumericValue<int>, so the stored
            // value must be a boxed int.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("PasteMaskExpansion");
        }

        void SetPasteMaskExpansion(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("PasteMaskExpansion", newValue);
            OnPropertyChanged("PasteMaskExpansion");
        }

        bool GetUsePercentPasteMaskExpansion()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue("UsePercentPasteMaskExpansion");
        }

        void SetUsePercentPasteMaskExpansion(bool newValue)
        {
            SetDataObjectPropertyValue("UsePercentPasteMaskExpansion", newValue);
            OnPropertyChanged("UsePercentPasteMaskExpansion");
        }

        SmartNumericValue<double> GetPasteMaskExpansionPercent()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            // Unboxes to double before converting, so the stored value must be a boxed double.
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue("PasteMaskExpansionPercent");
        }

        void SetPasteMaskExpansionPercent(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("PasteMaskExpansionPercent", newValue);
            OnPropertyChanged("PasteMaskExpansionPercent");
        }

        bool GetIsInPcbLibrary()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue("IsInPcbLibrary");
        }

        /// <summary>
        /// Unlike the other getters, this does not check DataObjectsInternal and relies on the base
        /// value being null; that null becomes the empty selection, and anything else is wrapped as
        /// a PCB layer.
        /// </summary>
        IBaseWrapper GetActiveLayer()
        {
            object obj = GetDataObjectPropertyValue("ActiveLayer");
            if (obj == null)
            {
                return GetEmptySelectionForExternalListProperty("ActiveLayer") as IBaseWrapper;
            }
            IBaseWrapper result = WrapExternalObject(obj, BaseWrapperType.PcbLayer);
            return result;
        }

        void SetActiveLayer(IBaseWrapper newValue)
        {
            // Stores the raw wrapped layer object, not the wrapper; a null wrapper clears the
            // value.
            SetDataObjectPropertyValue("ActiveLayer", (newValue != null) ? newValue.WrappedObject : null);
            OnPropertyChanged("ActiveLayer");
        }

        double GetPropagationDelay()
        {
            if (DataObjectsInternal == null)
            {
                return 0.0;
            }
            return (double)GetDataObjectPropertyValue("PropagationDelay");
        }

        void SetPropagationDelay(double newValue)
        {
            SetDataObjectPropertyValue("PropagationDelay", newValue);
            OnPropertyChanged("PropagationDelay");
        }

        IPCB_SharedUnion GetSharedGroup()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            // The base value is cast, not unboxed, so a null value passes through as null.
            return (IPCB_SharedUnion)GetDataObjectPropertyValue("SharedGroup");
        }
    }

}
