/*
 * Presents the settings of an interactive length-tuning (accordion) process for the current
 * selection, with each selected item treated as a PcbLengthTuningInteractiveProcessDataObject.
 * Values are read and written by property name through the base GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, and each getter has a fixed fallback for when DataObjectsInternal is
 * null. Net, class and diff-pair details come from the first selected object. The TargetLength and
 * TargetDelay setters ignore nested calls and, once the write is done, tell every data object to
 * refresh its recent lengths or delays. A cached command sends string-keyed navigation requests to
 * PcbHelper and times each one.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using RT_PCB;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public class PcbLengthTuningInteractiveProcessViewModel : PcbAccordionViewModel, IRoutingNetInfoViewModel
    {
        private ICommand navigateToNetInformationCommand;
        /// <summary>
        /// Re-entrancy guards for the TargetLength and TargetDelay setters. While a flag is true, a
        /// nested assignment to the same property returns at once. This covers the case where the
        /// OnPropertyChanged raised during the write leads a binding to write the value back.
        /// </summary>
        private bool supressTargetLength;
        private bool supressTargetDelay;

        public override ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> SourceDiffPairs { get; } = new ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper>();

        public PcbLengthTuningInteractiveProcessViewModel(ISettingsService settingsService) : base(settingsService)
        {
        }

        /// <summary>
        /// The Layer property is hidden in this view. Its value reads as null, its list of choices
        /// is empty and IsLayerAvailable is false. Every other property name falls through to the
        /// base lookup.
        /// </summary>
        protected override object GetDataObjectPropertyValue(string propName)
        {
            if (string.Equals(propName, "Layer", StringComparison.Ordinal))
            {
                return null;
            }

            return base.GetDataObjectPropertyValue(propName);
        }

        /// <summary>
        /// Enum-backed properties get fixed static lists built once for the class. Layer gets an
        /// empty array, so no choices are offered for it.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case "TargetLengthMode":
                    return TargetLengthModePossibleValues;
                case "Style":
                    return StylePossibleValues;
                case "UseDelayUnits":
                    return UseDelayUnitsPossibleValues;
                case "Layer":
                    return Array.Empty<object>();
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type>
            {
                typeof(PcbTuningStartBehavior),
                typeof(PcbAccordionBehavior),
                typeof(PcbInteractiveProcessNetInfoBehavior)
            };

        /// <summary>
        /// The per-object class lists are combined through GetSharedClasses. A null object
        /// contributes an empty list, and so does a data object of another type, because OfType
        /// filters it out.
        /// </summary>
        public override List<string> NetClasses =>
            NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbLengthTuningInteractiveProcessDataObject>(),
            prim => prim?.NetClasses ?? new List<string>());

        /// <summary>
        /// Availability of the net, net-class and diff-pair names is combined across every selected
        /// tuning object through GetNetInfoParamAvailable. A null entry counts as not available.
        /// </summary>
        public override bool IsNetNameAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbLengthTuningInteractiveProcessDataObject>(),
            prim => prim?.IsNetNameAvailable ?? false);

        public override bool IsNetClassNameAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbLengthTuningInteractiveProcessDataObject>(),
            prim => prim?.IsNetClassAvailable ?? false);

        public override List<string> DiffPairClasses =>
            NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbLengthTuningInteractiveProcessDataObject>(),
            prim => prim?.DiffPairClasses ?? new List<string>());

        public override bool IsDiffPairNameAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbLengthTuningInteractiveProcessDataObject>(),
            prim => prim?.IsDiffPairAvailable ?? false);

        public override bool IsAccordion => true;

        public override bool IsDiffPairAccordion => false;

        public override bool IsLayerAvailable => false;

        /// <summary>
        /// Only the first data object decides this value, and it is false when nothing is selected.
        /// </summary>
        public override bool IsTuningStarted => DataObjects?.FirstOrDefault()?.IsTuningStarted ?? false;

        /// <summary>
        /// Get-only and never assigned in the constructor, so it keeps its default of false.
        /// </summary>
        public override bool IsBaseNetInfoAvailable { get; }

        /// <summary>
        /// Both Change* overrides go through the public setters, so the re-entrancy guard and the
        /// refresh of recent values still apply.
        /// </summary>
        protected override void ChangeTargetLength(int value)
        {
            TargetLength = value;
        }

        /// <summary>
        /// Rule editing goes to the first data object; this returns null when the selection is
        /// empty or DataObjects itself is null.
        /// </summary>
        protected override IPcbRuleEdit GetRuleEditor()
        {
            return DataObjects?.FirstOrDefault();
        }

        protected override void DataObjectReloadRules()
        {
            DataObjects?.FirstOrDefault()?.ReloadRules();
        }

        protected override void ChangeTargetDelay(double value)
        {
            TargetDelay = value;
        }

        /// <summary>
        /// The command is built lazily once and reused afterwards. It cannot execute while
        /// IsDialogMode is true.
        /// </summary>
        [ViewGeneratorIgnore]
        public override ICommand NavigateToNetInformationCommand
        {
            get
            {
                return navigateToNetInformationCommand ??
                       (navigateToNetInformationCommand =
                           new RelayCommand<string>(NavigateToNetInformation, param => !IsDialogMode));
            }
        }

        /// <summary>
        /// Null when nothing is selected, or when the first item is not a tuning data object,
        /// because the as-cast yields null.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbLengthTuningInteractiveProcessDataObject FirstSelectedObject =>
            DataObjectsInternal?.FirstOrDefault() as PcbLengthTuningInteractiveProcessDataObject;

        /// <summary>
        /// Every TTargetLengthMode value except _Max.
        /// </summary>
        private static readonly object[] TargetLengthModePossibleValues = (object[])EnumValues.GetAsObjectsExcept(TTargetLengthMode._Max);
        private static readonly object[] StylePossibleValues =
        {
            TAccordionStyle.W90Deg,
            TAccordionStyle.W45Deg,
            TAccordionStyle.Rounded
        };

        private static readonly object[] UseDelayUnitsPossibleValues =
        {
            true,
            false
        };

        /// <summary>
        /// Each branch hands the first object's board and the relevant names to PcbHelper. A
        /// parameter that matches no case does nothing, but its timing is still recorded, because
        /// StopRecordTime is in the finally block.
        /// </summary>
        private void NavigateToNetInformation(string param)
        {
            var stopwatch = StartRecordTime();
            try
            {
                switch (param)
                {
                    case "NetName":
                        PcbHelper.NavigateToNet(FirstSelectedObject?.CurrentBoard, NetClassName, NetName, false);
                        break;
                    case "NetClass":
                        PcbHelper.NavigateToNetClass(FirstSelectedObject?.CurrentBoard, NetClassName);
                        break;
                    case "NetDetail":
                        PcbHelper.NavigateToNetDetails(FirstSelectedObject?.CurrentBoard, NetClassName, NetName, false);
                        break;
                    case "DiffPair":
                        // Diff-pair navigation passes the literal "N/A" where the other calls pass
                        // a class name.
                        PcbHelper.NavigateToDiffPair(FirstSelectedObject?.CurrentBoard, "N/A", DiffPairName, false);
                        break;
                    case "DiffPairClass":
                        PcbHelper.NavigateToDiffPairClass(FirstSelectedObject?.CurrentBoard, DiffPairClassName);
                        break;
                }
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(NavigateToNetInformationCommand));
            }
        }

        protected override string GetNetName()
        {
            return FirstSelectedObject?.NetName;
        }

        protected override string GetNetClassName()
        {
            return FirstSelectedObject?.NetClassName;
        }

        /// <summary>
        /// With no selection the delay falls back to double.NaN and the length to long.MaxValue.
        /// The long is converted to SmartNumericValue&lt;long&gt; on return.
        /// </summary>
        protected override double GetNetDelay()
        {
            return FirstSelectedObject?.Delay ?? double.NaN;
        }

        protected override SmartNumericValue<long> GetNetLength()
        {
            return FirstSelectedObject?.NetLength ?? long.MaxValue;
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLengthTuningInteractiveProcessDataObject);

        /// <summary>
        /// The getter uses a lazy Cast, so a foreign element throws InvalidCastException only when
        /// the sequence is enumerated. The setter skips the change notification when the same
        /// sequence reference is assigned again.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbLengthTuningInteractiveProcessDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<PcbLengthTuningInteractiveProcessDataObject>();
            set
            {
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Amplitude is not declared in this class, so the base type must provide a property with
        /// that name.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Amplitude);

        private void OnTargetLengthChanged()
        {
            if (DataObjects == null) return;

            foreach (var item in DataObjects)
            {
                item.RefreshRecentLengths();
            }
        }

        /// <summary>
        /// Sequence: set the guard, write the value and raise the change notification, clear the
        /// guard, then refresh each object's recent lengths. The refresh sits outside the try
        /// block, so it is skipped if SetTargetLength throws.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TargetLength
        {
            get => GetTargetLength();
            set
            {
                if (supressTargetLength) return;
                try
                {
                    supressTargetLength = true;
                    SetTargetLength(value);
                }
                finally
                {
                    supressTargetLength = false;
                }
                OnTargetLengthChanged();
            }
        }

        private void OnTargetDelayChanged()
        {
            if (DataObjects == null) return;

            foreach (var item in DataObjects)
            {
                item.RefreshRecentDelays();
            }
        }
        /// <summary>
        /// Follows the same guard-then-refresh sequence as TargetLength, but refreshes recent
        /// delays instead of recent lengths.
        /// </summary>
        public double TargetDelay
        {
            get => GetTargetDelay();
            set
            {
                if (supressTargetDelay) return;
                try
                {
                    supressTargetDelay = true;
                    SetTargetDelay(value);
                }
                finally
                {
                    supressTargetDelay = false;
                }
                OnTargetDelayChanged();
            }
        }
        /// <summary>
        /// MaxCurrent and Impedance are read-only strings. They have no setters and no guards.
        /// </summary>
        public string MaxCurrent => GetMaxCurrent();

        public string Impedance => GetImpedance();

        /// <summary>
        /// Returns null when there are no data objects. Otherwise the unboxing cast expects
        /// GetDataObjectPropertyValue to return a boxed int, which is then converted to
        /// SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetTargetLength()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("TargetLength");
        }

        private void SetTargetLength(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("TargetLength", newValue);

            OnPropertyChanged(nameof(TargetLength));
        }

        /// <summary>
        /// Falls back to 0, not NaN, when there are no data objects. The cast requires a boxed
        /// double.
        /// </summary>
        private double GetTargetDelay()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("TargetDelay");
        }
        private void SetTargetDelay(double newValue)
        {
            SetDataObjectPropertyValue("TargetDelay", newValue);

            OnPropertyChanged(nameof(TargetDelay));
        }

        /// <summary>
        /// Both string getters return null when there are no data objects and cast the base value
        /// to string otherwise.
        /// </summary>
        private string GetMaxCurrent()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("MaxCurrent");
        }

        private string GetImpedance()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("Impedance");
        }
    }
}
