/*
 * Presents the routing properties of a multi-route selection and relays edits back to it. Each
 * read-only property calls a private getter that returns null or zero when no data objects are
 * set; otherwise it fetches the value from the base class, keyed by the property's own name, and
 * casts it. Bus spacing is the one editable value: its setter writes through the base class and
 * raises a change notification, guarded against re-entry. Each command action runs between
 * StartRecordTime and StopRecordTime, with the stop call in a finally block so timing is recorded
 * even when the action throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbMultiRouteInteractiveProcessViewModel : BasePcbRoutingInteractiveProcessViewModel
    {
        /// <summary>
        /// Used only to format the minimum clearance shown in FromRuleCaption.
        /// </summary>
        private readonly LengthValueConverter lengthConverter;

        public PcbMultiRouteInteractiveProcessViewModel()
        {
            this.lengthConverter = new LengthValueConverter();
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(BasePcbRoutingInteractiveProcessBehavior) };
        }

        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            // Only the corner style property gets a filtered value list; every other property
            // falls through to the base class.
            if (prop.Name == "PcbRoutingCornerStyle")
            {
                return PcbRoutingCornerStylePossibleValues;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// The clearance is formatted in the current MeasurementSystem; with no data objects
        /// MinClearance is 0, so the caption shows a converted zero.
        /// </summary>
        public string FromRuleCaption => $"From Rule ({this.lengthConverter.Convert(MinClearance, MeasurementSystem)})";

        private RelayCommand useGapFromRuleCommand;
        /// <summary>
        /// Created on first access and cached in the field, so bindings always see the same command
        /// instance; it can always execute.
        /// </summary>
        public ICommand UseGapFromRuleCommand => this.useGapFromRuleCommand ?? (this.useGapFromRuleCommand = new RelayCommand(p => UseGapFromRule(), p => true, nameof(this.UseGapFromRuleCommand), this));

        private void UseGapFromRule()
        {
            var stopwatch = this.StartRecordTime();
            try
            {
                // Acts only on the first data object; when DataObjects is null or empty, the
                // null-conditional calls do nothing.
                this.DataObjects?.FirstOrDefault()?.UseGapFromRule();
                // The gap was changed on the data object directly, so bound views must be told to
                // re-read BusSpacing.
                this.OnPropertyChanged(nameof(this.BusSpacing));
            }
            finally
            {
                this.StopRecordTime(stopwatch, nameof(this.UseGapFromRuleCommand));
            }
        }

        private ICommand navigateToNetInformationCommand;
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetInformationCommand => this.navigateToNetInformationCommand ?? (this.navigateToNetInformationCommand = new Melnotro.Controls.Wpf.RelayCommand<string>(NavigateToNetInformation, p => !this.IsDialogMode));

        public bool CanNavigateToNetInformation => true;

        [ViewGeneratorIgnore]
        public PcbMultiRouteInteractiveProcessDataObject FirstSelectedObject => DataObjectsInternal?.FirstOrDefault() as PcbMultiRouteInteractiveProcessDataObject;

        private void NavigateToNetInformation(string param)
        {
            var stopwatch = this.StartRecordTime();
            try
            {
                PcbHelper.NavigateToNet(this.FirstSelectedObject?.CurrentBoard, "N/A", param, false);
            }
            finally
            {
                this.StopRecordTime(stopwatch, nameof(this.NavigateToNetInformationCommand));
            }
        }

        private ICommand navigateToNetClassInformationCommand;
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetClassInformationCommand => this.navigateToNetClassInformationCommand ?? (this.navigateToNetClassInformationCommand = new Melnotro.Controls.Wpf.RelayCommand<string>(NavigateToNetClassInformation, p => !this.IsDialogMode));

        private void NavigateToNetClassInformation(string netClass)
        {
            var stopwatch = this.StartRecordTime();
            try
            {
                PcbHelper.NavigateToNetClass(this.FirstSelectedObject?.CurrentBoard, netClass);
            }
            finally
            {
                this.StopRecordTime(stopwatch, nameof(this.NavigateToNetClassInformationCommand));
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbMultiRouteInteractiveProcessDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbMultiRouteInteractiveProcessDataObject> DataObjects
        {
            // Cast is lazy: an element of the wrong type throws InvalidCastException only when the
            // sequence is enumerated.
            get { return this.DataObjectsInternal?.Cast<PcbMultiRouteInteractiveProcessDataObject>(); }
            set
            {
                // This is a reference comparison; assigning the same instance again raises no
                // notification.
                if (this.DataObjectsInternal == value)
                    return;

                this.DataObjectsInternal = value;
                this.OnPropertyChanged(nameof(this.DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Multi-Routing";

        public string NetName => this.GetNetName();

        public string NetClassName => GetNetClassName();

        public int MinWidth => this.GetMinWidth();

        public int MaxWidth => this.GetMaxWidth();

        public int PreferredWidth => this.GetPreferredWidth();

        private bool supressBusSpacing;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BusSpacing
        {
            get => this.GetBusSpacing();
            set
            {
                // SetBusSpacing raises a change notification, and a binding may push the value
                // back into this setter; the flag makes such a nested set a no-op.
                if(!supressBusSpacing)
                {
                    try
                    {
                        supressBusSpacing = true;
                        this.SetBusSpacing(value);
                    }
                    finally
                    {
                        // Reset in finally so an exception from SetBusSpacing does not leave the
                        // setter permanently ignoring input.
                        supressBusSpacing = false;
                    }
                }
            }
        }

        [ConverterType("PcbDelayValueConverter")]
        public double Delay => GetDelay();

        [ConverterType("LengthConverter")]
        public SmartNumericValue<Int64> NetLength => this.GetNetLength();

        public int MinClearance => this.GetMinClearance();

        public List<PcbNetInterfaceWrapper> NetList => this.GetNetList();

        public List<PcbRoutingRulesWrapper> AvailableRules => this.GetAvailableRules();

        private string GetNetName()
        {
            // Each getter below follows this pattern; the key is the property name via nameof, so
            // renaming a property also changes the name used for the lookup.
            return this.DataObjectsInternal == null
                ? null
                : (string)GetDataObjectPropertyValue(nameof(this.NetName));
        }

        private string GetNetClassName()
        {
            return this.DataObjectsInternal == null
                ? null
                : (string)GetDataObjectPropertyValue(nameof(this.NetClassName));
        }

        private int GetMinWidth()
        {
            return this.DataObjectsInternal == null
                ? 0
                : (int)GetDataObjectPropertyValue(nameof(this.MinWidth));
        }

        private int GetMaxWidth()
        {
            return this.DataObjectsInternal == null
                ? 0
                : (int) GetDataObjectPropertyValue(nameof(this.MaxWidth));
        }

        private int GetPreferredWidth()
        {
            return this.DataObjectsInternal == null
                ? 0
                : (int) GetDataObjectPropertyValue(nameof(this.PreferredWidth));
        }

        private SmartNumericValue<int> GetBusSpacing()
        {
            return this.DataObjectsInternal == null
                ? null
                : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(this.BusSpacing));
        }

        private void SetBusSpacing(SmartNumericValue<int> newValue)
        {
            // The notification follows the write so that bound views read the updated value.
            SetDataObjectPropertyValue(nameof(this.BusSpacing), newValue);
            this.OnPropertyChanged(nameof(this.BusSpacing));
        }

        private double GetDelay()
        {
            return this.DataObjectsInternal == null
                ? 0
                : (double)GetDataObjectPropertyValue(nameof(this.Delay));
        }

        private SmartNumericValue<Int64> GetNetLength()
        {
            return this.DataObjectsInternal == null
                ? null
                : (SmartNumericValue<Int64>)(Int64)GetDataObjectPropertyValue(nameof(this.NetLength));
        }

        private int GetMinClearance()
        {
            return this.DataObjectsInternal == null
                ? 0
                : (int)GetDataObjectPropertyValue(nameof(this.MinClearance));
        }

        private List<PcbNetInterfaceWrapper> GetNetList()
        {
            return this.DataObjectsInternal == null
                ? null
                : (List<PcbNetInterfaceWrapper>)GetDataObjectPropertyValue(nameof(this.NetList));
        }

        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            return this.DataObjectsInternal == null
                ? null
                : (List<PcbRoutingRulesWrapper>)GetDataObjectPropertyValue(nameof(this.AvailableRules));
        }

        /// <summary>
        /// Computed once for the type: every PcbRoutingCornerStyle value except AllRoundedSizes,
        /// returned by GetPropertyPossibleValues for the corner style property.
        /// </summary>
        private static readonly object[] PcbRoutingCornerStylePossibleValues = (object[])EnumValues.GetAsObjectsExcept<PcbRoutingCornerStyle>(PcbRoutingCornerStyle.AllRoundedSizes);
    }
}
