/*
 * Backs a property panel for PCB primitives that carry a net. For the selected data objects it
 * shows net, diff pair and signal names and classes, net length and delay, and navigation
 * commands. OnReload computes classes only when the selection is within a size limit; until then
 * the class properties read "N/A" or an empty list. Both OnReload and a change to DataObjects
 * discard the cached NetInformationSource, so the next read rebuilds it from current values. Net
 * is read and written through the base class's data-object property access, with a guard against
 * nested writes. Summarize merges per-object values when several objects are selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Dxp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Adds net data to the base primitive view model. Most single-value getters return a value
    /// only when every selected object shares the same net, and otherwise return "N/A" or a
    /// sentinel number.
    /// </summary>
    public class PcbNetPrimitiveViewModel : PcbPrimitiveViewModel, IPcbNetHolder
    {
        #region Private members

        /// <summary>
        /// Also passed to the base constructor. This class uses it directly only in
        /// NavigateToProperty.
        /// </summary>
        private readonly Providers.PCB.DataModel.Services.INavigationPcbService navigationPcbService;
        private readonly ISettingsService settingsService;
        /// <summary>
        /// Used as the name of the placeholder wrapper that heads NetList and that Net returns when
        /// the data objects have no net.
        /// </summary>
        public const string NoNetSelected = "No Net";
        private bool isNetClassesInfoExpanded;
        private bool isDiffPairInfoExpanded;
        private bool isSignalInfoExpanded;
        /// <summary>
        /// Each command field stays null until its property is first read, then holds the same
        /// instance from then on.
        /// </summary>
        private ICommand assignNetToObjectCommand;
        private NetInformationSourceViewModel netInformationSource;
        private ICommand navigateToNetInformationCommand;
        private ICommand navigateToNetClassInformationCommand;
        private ICommand navigateToDiffPairClassInformationCommand;
        private ICommand navigateToSignalClassInformationCommand;
        private ICommand navigateToObjectCommand;
        /// <summary>
        /// Set while SetNet runs, so a second write to Net from inside that call is dropped.
        /// </summary>
        private bool supressNet;

        #endregion

        public PcbNetPrimitiveViewModel(Providers.PCB.DataModel.Services.INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService)
        {
            this.navigationPcbService = navigationPcbService;
            this.settingsService = settingsService;
        }

        /// <summary>
        /// Gives placeholder objects for an empty selection in a list property. "Net" and "Layer"
        /// get named wrappers, and any other name gets null. NetList and GetNet both use the "Net"
        /// case.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "Net":
                    return new PcbNetInterfaceWrapper(NoNetSelected);
                case "Layer":
                    return new PcbLayerWrapper("No Layer");
                default:
                    return null;
            }
        }

        #region Properties

        /// <summary>
        /// Null when there are no data objects. It is the object whose values are shown once all
        /// objects are found to share a net.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbPrimitiveDataObject FirstSelectedObject => DataObjects?.FirstOrDefault();
        /// <summary>
        /// The helper combines a per-object flag across the selection. A null primitive counts as
        /// not available.
        /// </summary>
        public bool IsNetNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsNetAvailable ?? false);

        /// <summary>
        /// Reads "N/A" until OnReload has computed classes for a small enough selection.
        /// </summary>
        public string NetClassName
            => !IsClassesComputed ? "N/A" : NetInformationSourceViewModel.GetNetInfoParamName(DataObjects, prim => prim?.NetClassName);

        /// <summary>
        /// Each read builds a new list from GetSharedClasses, so the count checked by
        /// IsMultipleNetClasses comes from a fresh computation.
        /// </summary>
        public List<string> NetClasses => !IsClassesComputed
            ? new List<string>()
            : NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.NetClasses ?? new List<string>());

        /// <summary>
        /// True only when the list is not null and holds two or more entries.
        /// </summary>
        public bool IsMultipleNetClasses => NetClasses is { Count: > 1 };

        public bool IsNetClassesInfoExpanded
        {
            get => isNetClassesInfoExpanded;
            set
            {
                isNetClassesInfoExpanded = value;
                OnPropertyChanged(nameof(IsNetClassesInfoExpanded));
            }
        }

        public bool IsNetClassNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects,
            prim => prim?.IsNetClassAvailable ?? false);

        /// <summary>
        /// Gates every class name and class list property. Within this class it is only ever set to
        /// true, in OnReload.
        /// </summary>
        public bool IsClassesComputed { get; set; }

        public string DiffPairName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects,
            prim => prim?.DiffPairName);

        public string DiffPairClassName
            => !IsClassesComputed
                ? "N/A"
                : NetInformationSourceViewModel.GetNetInfoParamName(DataObjects,
                    prim => prim?.DiffPairClassName);

        public List<string> DiffPairClasses
            => !IsClassesComputed
                ? new List<string>()
                : NetInformationSourceViewModel.GetSharedClasses(DataObjects,
                    prim => prim?.DiffPairClasses ?? new List<string>());
        /// <summary>
        /// Same rule as IsMultipleNetClasses, applied to the diff pair class list.
        /// </summary>
        public bool IsMultipleDiffPairClasses
        {
            get
            {
                return DiffPairClasses is { Count: > 1 };
            }
        }
        public bool IsDiffPairInfoExpanded
        {
            get => isDiffPairInfoExpanded;
            set
            {
                isDiffPairInfoExpanded = value;
                OnPropertyChanged(nameof(IsDiffPairInfoExpanded));
            }
        }
        public bool IsDiffPairNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects,
            prim => prim?.IsDiffPairAvailable ?? false);

        public string SignalName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects,
            prim => prim?.SignalName);

        public string SignalClassName
            => !IsClassesComputed
                ? "N/A"
                : NetInformationSourceViewModel.GetNetInfoParamName(DataObjects,
                    prim => prim?.SignalClassName);

        public List<string> SignalClasses
            => !IsClassesComputed
                ? new List<string>()
                : NetInformationSourceViewModel.GetSharedClasses(DataObjects,
                    prim => prim?.SignalClasses ?? new List<string>());

        /// <summary>
        /// Same rule as IsMultipleNetClasses, applied to the signal class list.
        /// </summary>
        public bool IsMultipleSignalClasses
        {
            get
            {
                return SignalClasses is { Count: > 1 };
            }
        }

        public bool IsSignalInfoExpanded
        {
            get => isSignalInfoExpanded;
            set
            {
                isSignalInfoExpanded = value;
                OnPropertyChanged(nameof(IsSignalInfoExpanded));
            }
        }

        public bool IsSignalNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects,
            prim => prim?.IsSignalAvailable ?? false);

        /// <summary>
        /// Falls back to "N/A" when no data object type is set.
        /// </summary>
        public string SourceType => DataObjectType?.Name ?? "N/A";

        /// <summary>
        /// Constant, so views bound to it always show the information area.
        /// </summary>
        public bool IsInfoAvailable => true;

        public string NetName => GetNetName();

        /// <summary>
        /// Returns "N/A" when the selection is empty or the objects' nets differ. Otherwise it
        /// returns the first object's net name, which then stands for all of them.
        /// </summary>
        private string GetNetName()
        {
            return !AllSelectedObjectHaveSameNet() 
                ? "N/A" 
                : FirstSelectedObject.NetName;
        }

        /// <summary>
        /// Created on first read. It can execute only outside dialog mode, and the view model
        /// itself is passed to RelayCommand along with the command name.
        /// </summary>
        [ViewGeneratorIgnore]
        public ICommand AssignNetToObjectCommand =>
            assignNetToObjectCommand ?? (assignNetToObjectCommand = new RelayCommand(AssignNetToObject,
                p => !IsDialogMode, nameof(AssignNetToObjectCommand), this));

        private void AssignNetToObject(object parameter)
        {
            var selectedNetName = PcbHelper.SelectNetForObject();
            // An empty or null name from the picker leaves Net unchanged. The match is exact and
            // case-sensitive. If no entry matches, Net is left unchanged too.
            if (!string.IsNullOrEmpty(selectedNetName)
                && NetList?.FirstOrDefault(x => string.Equals(x.Name, selectedNetName, StringComparison.InvariantCulture)) is { } net)
                Net = net;
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> NetLength => GetNetLength();

        /// <summary>
        /// Uses long.MaxValue when the nets differ, when nothing is selected, or when the first
        /// object's value is null. LengthConverter receives that value like any other.
        /// </summary>
        private SmartNumericValue<long> GetNetLength()
        {
            return AllSelectedObjectHaveSameNet()
                ? FirstSelectedObject?.NetLength ?? long.MaxValue
                : long.MaxValue;
        }
        [ConverterType("PcbDelayValueConverter")]
        public double Delay => GetNetDelay();

        /// <summary>
        /// NaN covers mixed nets, an empty selection, or a null delay on the first object.
        /// </summary>
        private double GetNetDelay()
        {
            return AllSelectedObjectHaveSameNet() 
                ? FirstSelectedObject?.Delay ?? double.NaN
                : double.NaN;
        }


        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> SelectedLength => GetSelectedLength();
        public bool IsNetInformationShown { get; set; }

        /// <summary>
        /// The base version returns long.MaxValue. Derived view models override it to report the
        /// length of the selected part.
        /// </summary>
        protected virtual SmartNumericValue<long> GetSelectedLength()
        {
            return (SmartNumericValue<long>)long.MaxValue;
        }

        [ConverterType("PcbDelayValueConverter")]
        public double SelectedDelay => GetSelectedDelay();

        public double SelectedCurrent => GetSelectedCurrent();

        public double SelectedResistance => GetSelectedResistance();

        /// <summary>
        /// Only these five properties are merged by the Summarize override below. Every other
        /// property is left to the base class.
        /// </summary>
        public override bool IsSummarizableProperty(string propertyName)
        {
            return propertyName == nameof(SelectedDelay) || propertyName == nameof(SelectedLength) ||
                   propertyName == nameof(AdditionalParameters) || propertyName == nameof(ShowAll) ||
                   propertyName == nameof(CanShowMore);
        }

        public double Current => GetCurrent();

        /// <summary>
        /// Follows the same rule as the net delay, and derived types can replace it.
        /// </summary>
        protected virtual double GetCurrent() {
            return AllSelectedObjectHaveSameNet() 
                ? FirstSelectedObject?.Current ?? double.NaN
                : double.NaN;
        }

        public double Resistance => GetResistance();
        protected virtual double GetResistance()
        {
            return AllSelectedObjectHaveSameNet()
                ? FirstSelectedObject?.Resistance ?? double.NaN
                : double.NaN;
        }

        /// <summary>
        /// Built on first read and cached. ReloadNetInformationSource clears the cache, so it is
        /// rebuilt later from current values.
        /// </summary>
        public NetInformationSourceViewModel NetInformationSource =>
            netInformationSource ??= GetNetInformationSource();

        /// <summary>
        /// Delay, SelectedDelay, NetLength and SelectedLength are read once here and passed as
        /// values. A source built before the selection changed keeps old numbers, which is why
        /// reloads discard it.
        /// </summary>
        private NetInformationSourceViewModel GetNetInformationSource()
        {
            var source = new NetInformationSourceViewModel(this, MeasurementSystem, settingsService);
            // Forwards the source's events as this view model's change notifications, so bindings
            // to CanShowMore, ShowAll and AdditionalParameters refresh.
            source.CanShowMoreChanged += (sender, args) => OnPropertyChanged(nameof(CanShowMore));
            source.ShowAllChanged += (sender, args) =>
            {
                OnPropertyChanged(nameof(ShowAll));
                OnPropertyChanged(nameof(AdditionalParameters));
            };

            source.RegisterNetInformationProperty(Resources.NetInfoEditor_Delay,
                NetInformationSourceViewModel.DelayFormatter, Delay, SelectedDelay, NavigateToNetInformationCommand);
            source.RegisterNetInformationProperty(Resources.NetInfoEditor_Lenght,
                NetInformationSourceViewModel.LengthFormatter, NetLength, SelectedLength, NavigateToNetInformationCommand);
            // Runs after the two base entries, so derived registrations come after Delay and
            // Length.
            RegisterNetInformationProperties(source);
            return source;
        }

        /// <summary>
        /// Hook for derived types to register more parameters on a freshly built source. It does
        /// nothing here.
        /// </summary>
        protected virtual void RegisterNetInformationProperties(NetInformationSourceViewModel source)
        {
            
        }

        protected override void OnReload()
        {
            // The base reload runs first, so DataObjects reflects the reloaded state before the
            // count check.
            base.OnReload();
            
            // When DataObjects is null, the lifted comparison is false and class computation is
            // skipped. A selection larger than the limit also skips it, so IsClassesComputed keeps
            // its previous value.
            if (DataObjects?.Count() <= PcbHelper.MaximumAmountOfObjectToComputeClasses())
            {
                foreach (var pcbPrimitiveDataObject in DataObjects)
                {
                    pcbPrimitiveDataObject.ComputePrimitiveClasses();
                }

                // The flag must be set before the notifications, because the class getters check
                // it when bindings re-read them.
                IsClassesComputed = true;
                OnPropertyChanged(nameof(NetClassName));
                OnPropertyChanged(nameof(NetClasses));

                OnPropertyChanged(nameof(DiffPairClassName));
                OnPropertyChanged(nameof(DiffPairClasses));

                OnPropertyChanged(nameof(SignalClassName));
                OnPropertyChanged(nameof(SignalClasses));
            }

            // Runs whether or not classes were computed, so the net information always reflects
            // the reloaded objects.
            ReloadNetInformationSource();
        }

        private void ReloadNetInformationSource()
        {
            // Clears the cache first, so the notified bindings read a new source built from
            // current values.
            netInformationSource = null;
            OnPropertyChanged(nameof(NetInformationSource));
        }

        /// <summary>
        /// The filtered view of the source's parameters. It reads NetInformationSource, so it can
        /// trigger a rebuild.
        /// </summary>
        public ObservableCollectionEx<NetInformationParameterViewModel> AdditionalParameters =>
            NetInformationSource.GetAdditionalParametersFiltered();

        /// <summary>
        /// Unfiltered list. GetSummarizeValueProperty points summarizing here so that entries
        /// hidden by the filter are still merged.
        /// </summary>
        public List<NetInformationParameterViewModel> AllAdditionalParameters
            => NetInformationSource.GetAdditionalParameters();

        /// <summary>
        /// When AdditionalParameters is summarized, the per-object values are read from
        /// AllAdditionalParameters. Other names go to the base mapping.
        /// </summary>
        public override string GetSummarizeValueProperty(string propertyName)
        {
            return propertyName == nameof(AdditionalParameters)
                ? nameof(AllAdditionalParameters)
                : base.GetSummarizeValueProperty(propertyName);
        }

        /// <summary>
        /// Passes through to the source. The change notification comes from the CanShowMoreChanged
        /// handler attached in GetNetInformationSource.
        /// </summary>
        public bool CanShowMore
        {
            get => NetInformationSource.CanShowMore;
            set => NetInformationSource.CanShowMore = value;
        }

        /// <summary>
        /// Passes through to the source. Its ShowAllChanged event also refreshes
        /// AdditionalParameters, because the filter depends on it.
        /// </summary>
        public bool ShowAll
        {
            get => NetInformationSource.ShowAll;
            set => NetInformationSource.ShowAll = value;
        }

        public bool IsBaseNetInfoAvailable { get; }
        /// <summary>
        /// Reading it builds the net information source if the cache is empty.
        /// </summary>
        public bool IsAdditionalParametersAvailable => AdditionalParameters.Count > 0;

        /// <summary>
        /// Merges values gathered from several objects. Delays are merged as doubles and lengths as
        /// longs, additional parameters go to the source with the measurement system, and anything
        /// else goes to the base class.
        /// </summary>
        public override object Summarize(string propertyName, object[] values)
        {
            if (propertyName == nameof(SelectedDelay))
            {
                return values.SummarizeDoubles();
            }
            if (propertyName == nameof(SelectedLength))
            {
                return values.SummarizeLongs();
            }

            if (propertyName == nameof(AdditionalParameters))
            {
                return NetInformationSource.Summarize(values, MeasurementSystem);
            }

            return base.Summarize(propertyName, values);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Base versions of the selected-part values return NaN. Derived types override them.
        /// </summary>
        protected virtual double GetSelectedCurrent()
        {
            return double.NaN;
        }

        protected virtual double GetSelectedResistance()
        {
            return double.NaN;
        }

        protected virtual double GetSelectedDelay()
        {
            return double.NaN;
        }

        /// <summary>
        /// The comparison is by reference. For example, two objects whose Net getters return the
        /// same instance count as one net, while equal but distinct instances do not.
        /// </summary>
        protected bool AllSelectedObjectHaveSameNet()
        {
            return GetSimilarObjectParams(x => x?.Net);
        }
        
        protected bool AllSelectedObjectHaveSameDiffPair()
        {
            return GetSimilarObjectParams(x => x?.DiffPair);
        }

        protected bool AllSelectedObjectHaveSameSignal()
        {
            return GetSimilarObjectParams(x => x?.Signal);
        }

        /// <summary>
        /// An empty selection gives false, and a single selection gives true without comparing. In
        /// multi-selection each object's value is compared with the first object's by reference, so
        /// a selection where every value is null gives true.
        /// </summary>
        private bool GetSimilarObjectParams<T>(Func<PcbPrimitiveDataObject, T> getter) where T : class
        {
            if (!HasDataObjects)
                return false;

            if (!MultiSelectionMode)
                return true;
            
            return DataObjects.All(x => ReferenceEquals(getter(x), getter(FirstSelectedObject)));
        }

        #endregion

        /// <summary>
        /// False in dialog mode, and false when Net has no wrapped object.
        /// </summary>
        public bool IsNetSelected => Net?.WrappedObject != null && !IsDialogMode;

        #region Commands
        /// <summary>
        /// Takes a string parameter that chooses which net detail to open. It is disabled in dialog
        /// mode.
        /// </summary>
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetInformationCommand => navigateToNetInformationCommand
            ??= new RelayCommand<string>(NavigateToNetInformation, p => !IsDialogMode);
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetClassInformationCommand => navigateToNetClassInformationCommand
            ??= new RelayCommand<string>(NavigateToNetClassInformation, p => !IsDialogMode);

        /// <summary>
        /// The board comes from the first selected object and is null when nothing is selected.
        /// </summary>
        private void NavigateToNetClassInformation(string netClassName)
        {
            PcbHelper.NavigateToNetClass(FirstSelectedObject?.CurrentBoard, netClassName);
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToDiffPairClassInformationCommand => navigateToDiffPairClassInformationCommand
            ??= new RelayCommand<string>(NavigateToDiffPairClassInformation, p => !IsDialogMode);

        private void NavigateToDiffPairClassInformation(string diffPairClass)
        {
            PcbHelper.NavigateToDiffPairClass(FirstSelectedObject?.CurrentBoard, diffPairClass);
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToSignalClassInformationCommand => navigateToSignalClassInformationCommand
            ??= new RelayCommand<string>(NavigateToSignalClassInformation, p => !IsDialogMode);

        private void NavigateToSignalClassInformation(string signalName)
        {
            PcbHelper.NavigateToxSignalClass(FirstSelectedObject?.CurrentBoard, signalName);
        }

        /// <summary>
        /// Needs extra actions to be enabled and a selection that shares one net.
        /// </summary>
        public bool CanNavigateToNetInformation => IsExtraActionAvailable && AllSelectedObjectHaveSameNet();

        /// <summary>
        /// Stopping the timer in the finally block records the elapsed time even when navigation
        /// throws. A parameter that matches no case performs no navigation but is still timed.
        /// </summary>
        private void NavigateToNetInformation(string param)
        {
            var stopWatch = StartRecordTime();
            try
            {
                switch (param)
                {
                    //NetInfo
                    case "NetName":
                        // Passes NetClassName, which is "N/A" until classes are computed.
                        PcbHelper.NavigateToNet(FirstSelectedObject?.CurrentBoard,
                            NetClassName, NetName, false);
                        break;
                    case "NetClass":
                        PcbHelper.NavigateToNetClass(FirstSelectedObject?.CurrentBoard,
                            NetClassName);
                        break;
                    case "NetDetail":
                        PcbHelper.NavigateToNetDetails(FirstSelectedObject?.CurrentBoard,
                            NetClassName, NetName, false);
                        break;
                    
                    //Diff Pair
                    case "DiffPair":
                        // "N/A" is passed in the class position because this lookup uses only the
                        // diff pair name.
                        PcbHelper.NavigateToDiffPair(FirstSelectedObject?.CurrentBoard,
                            "N/A", DiffPairName, false);
                        break;
                    case "DiffPairClass":
                        PcbHelper.NavigateToDiffPairClass(FirstSelectedObject?.CurrentBoard,
                            DiffPairClassName);
                        break;
                    //Signal
                    case "xSignal":
                        PcbHelper.NavigateToxSignal(FirstSelectedObject?.CurrentBoard,
                            "N/A", SignalName, false);
                        break;
                    case "xSignalClass":
                        PcbHelper.NavigateToxSignal(FirstSelectedObject?.CurrentBoard,
                            SignalClassName, "N/A", false);
                        break;
                }
            }
            finally
            {
                StopRecordTime(stopWatch, nameof(NavigateToNetInformationCommand));
            }
        }

        /// <summary>
        /// Derived types may narrow it. By default it only excludes dialog mode.
        /// </summary>
        public virtual bool IsExtraActionAvailable => !IsDialogMode;

        [ViewGeneratorIgnore]
        public ICommand NavigateToObjectCommand =>
            navigateToObjectCommand ??= new RelayCommand<string>(NavigateToProperty, p => !IsDialogMode);

        /// <summary>
        /// Passes the whole current selection to the navigation service.
        /// </summary>
        private void NavigateToProperty(string parameterName)
        {
            navigationPcbService.NavigateToNet(DataObjects);
        }
        #endregion

        #region Net List

        /// <summary>
        /// Rebuilt on every read from the first object's own net list and sorted by name with
        /// NetListComparator. With no objects, or when the first object is not a
        /// PcbPrimitiveDataObject, only the placeholder remains.
        /// </summary>
        public IEnumerable<PcbNetInterfaceWrapper> NetList
        {
            get
            {
                var netItem = DataObjectsInternal?.FirstOrDefault() as PcbPrimitiveDataObject;
                var nets = netItem?.GetNetList()?.OrderBy(n => n.Name, new NetListComparator())
                           ?? Enumerable.Empty<PcbNetInterfaceWrapper>();
                // Putting the "No Net" placeholder first lets a picker offer clearing the net
                // alongside the real nets.
                return new[] {(PcbNetInterfaceWrapper) GetEmptySelectionForExternalListProperty("Net")}.Concat(nets);
            }
        }

        /// <summary>
        /// The setter matches names case-insensitively under the current culture. When no name
        /// matches, null is assigned to Net, and SetNet then writes null to the data objects.
        /// </summary>
        public string NetString
        {
            get => Net?.ToString();
            set => Net = NetList?.FirstOrDefault(it => string.Equals(it.Name, value, StringComparison.CurrentCultureIgnoreCase));
        }

        #endregion

        #region Overrides and event handling

        /// <summary>
        /// Each notification goes through here, including those raised from the Net setter. Only a
        /// DataObjects change also resets the net information source.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(DataObjects))
            {
                ReloadNetInformationSource();
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbPrimitiveDataObject);

        /// <summary>
        /// Assigning the same collection instance returns early, so no notification or source reset
        /// happens. A new collection raises DataObjects, which resets the source through the
        /// override above.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbPrimitiveDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<PcbPrimitiveDataObject>();
            set
            {
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Unknown PCB Primitive";

        private void OnNetChanged()
        {
            OnPropertyChanged(nameof(IsNetSelected));
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Wraps AlphaNumericComparator with culture-aware comparison, for use as the OrderBy key
        /// comparer in NetList.
        /// </summary>
        private class NetListComparator : IComparer<string>
        {
            private readonly AlphaNumericComparator alphaNumericComparator;

            public NetListComparator()
            {
                alphaNumericComparator = new AlphaNumericComparator(StringComparison.CurrentCulture, false);
            }

            public int Compare(string x, string y)
            {
                return alphaNumericComparator.Compare(x, y);
            }
        }
        #endregion

        /// <summary>
        /// The getter reads through the data-object property access, so it always reflects the
        /// objects. OnNetChanged runs after the guard is cleared, and only when SetNet returns
        /// normally.
        /// </summary>
        public IBaseWrapper Net
        {
            get => GetNet();
            set
            {
                // A write that arrives while SetNet is still running returns here and is ignored.
                if (supressNet)
                    return;
                try
                {
                    supressNet = true;
                    SetNet(value);
                }
                finally
                {
                    supressNet = false;
                }
                OnNetChanged();
            }
        }

        /// <summary>
        /// A null property value becomes the "No Net" placeholder. Any other value is wrapped as a
        /// PcbNet wrapper, so the getter never returns null for the "Net" case.
        /// </summary>
        private IBaseWrapper GetNet()
        {
            var value = GetDataObjectPropertyValue(nameof(Net));
            return value == null ? GetEmptySelectionForExternalListProperty(nameof(Net)) as IBaseWrapper : WrapExternalObject(value, BaseWrapperType.PcbNet);
        }

        /// <summary>
        /// Stores the wrapped object, not the wrapper, on the data objects, then raises Net so
        /// bindings read it back through GetNet.
        /// </summary>
        private void SetNet(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(Net), newValue?.WrappedObject);
            OnPropertyChanged(nameof(Net));
        }
    }
}
