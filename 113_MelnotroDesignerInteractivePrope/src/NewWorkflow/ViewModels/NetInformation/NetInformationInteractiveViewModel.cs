/*
 * Shows net information for exactly one data object during an interactive process, such as tuning,
 * routing or sliding. The constructor builds a child NetInfoViewModel for the net name and class,
 * then a navigate command, then fills AdditionalParameters with a length row and a delay row; each
 * row is formatted by the injected converters in the object's measurement system. Update rebuilds
 * the child state and both rows, then raises a change for every property. Search text and
 * searchable strings pass through to NetInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation
{
    
    internal class NetInformationInteractiveViewModel :
        PropertyViewModelBase<INetInformationDataObject>,
        INetInformationParameterOwner
    {
        private readonly PcbDelayValueConverter delayFormatter;
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;


        private NetInfoViewModel netInfo = null!;


        public NetInformationInteractiveViewModel(
            IReadOnlyList<INetInformationDataObject> dataObjects,
            PcbDelayValueConverter delayFormatter,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // Zero or several data objects throw ArgumentException, so later code can read
            // FirstObjectUnchecked without checking the count.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException(
                    $"{nameof(PcbDiffPairLengthTuningInteractiveProcessDataObject)} should be started only single");
            }

            this.delayFormatter = delayFormatter;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;

            // NetInfo must be assigned before UpdateState and UpdateAdditionalParameters run,
            // because both read it and the field starts as null.
            NetInfo = new NetInfoViewModel(dataObjects, propertiesSharedData);

            // The command is created before UpdateAdditionalParameters because every parameter row
            // receives it.
            NavigateToNetDetailsCommand = new SimpleCommand(NavigateToNetDetails, GetCanNavigate);

            UpdateState();
            UpdateAdditionalParameters();
        }


        /// <summary>
        /// Cleared and refilled with the length and delay rows on every update, so it never keeps
        /// rows from an earlier state.
        /// </summary>
        public ObservableCollectionEx<NetInformationParameterViewModel> AdditionalParameters { get; } = new();

        public override string PropAutomationId => "NetInformationInteractive";
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();


        /// <summary>
        /// Hidden when any checked object is a diff pair length tuning process object.
        /// </summary>
        protected override bool IsVisibleOverride()
        {
            return !DataObjectsChecked.Any(dataObject => dataObject is PcbDiffPairLengthTuningInteractiveProcessDataObject);
        }


        public override void ReleaseDataObjects()
        {
            NetInfo?.ReleaseDataObjectsBase();

            base.ReleaseDataObjectsBase();
        }

        public override void Update()
        {
            UpdateState();
            UpdateAdditionalParameters();

            // An empty property name signals that all properties changed, so computed ones such as
            // IsNetInfoVisible are read again.
            this.OnPropertyChanged(string.Empty);
        }

        private void UpdateState()
        {
            NetInfo.UpdateState();
        }


        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Name;
            yield return Resources.NetInfoEditor_Class;

            foreach (string searchableString in NetInfo.GetSearchableStrings())
            {
                yield return searchableString;
            }
        }

        protected override void OnSearchTextChanged()
        {
            NetInfo.SearchText = SearchText;
        }


        
        public NetInfoViewModel NetInfo
        {
            get => netInfo;
            private set => SetProperty(ref netInfo, value);
        }

        public bool IsNetInfoVisible
        {
            get
            {
                // True only when the first checked object is a length tuning object whose tuning
                // has started, or a routing or sliding process object.
                return GetFromFirstObjectChecked(
                f => f is PcbLengthTuningInteractiveProcessDataObject 
                { IsTuningStarted: true } or PcbRoutingInteractiveProcessDataObject or PcbSlidingInteractiveProcessDataObject);
            }
        }

        // filter button is disabled for net information
        public bool IsFilterDisabled => true;

        // filter button is always off
        public bool IsFilterOff => false;

        public ICommand NavigateToNetDetailsCommand { get; }

        /// <summary>
        /// Navigation is allowed only while the panel's shared display mode is Objects.
        /// </summary>
        private bool GetCanNavigate() => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Objects;

        private void NavigateToNetDetails()
        {
            INetInformationDataObject firstObject = FirstObjectUnchecked;
            // The board, net class and net name come from the single data object and NetInfo; the
            // last argument is passed as false.
            PcbHelper.NavigateToNetDetails(firstObject.CurrentBoard, NetInfo.NetClassName, NetInfo.NetName, false);
        }

        private void UpdateAdditionalParameters()
        {
            // When the object is not available, -1 is passed as both length and delay; the
            // converters decide how that shows.
            SmartNumericValue<long> NetLength = new SmartNumericValue<long>(FirstObjectUnchecked.IsAvailable? FirstObjectUnchecked.NetLength: -1);
            double Delay = FirstObjectUnchecked.IsAvailable? FirstObjectUnchecked.Delay: -1;
            MeasurementSystem MeasurementSystem = FirstObjectUnchecked.MeasurementSystem;

            // Clear and both Add calls run inside the suppression block, which ends when the using
            // block disposes it.
            using (AdditionalParameters.DeclareSuppressChangeEventsBlock())
            {
                AdditionalParameters.Clear();
                // Each row receives a localized label, a fixed key ("Length" or "Delay"), the net
                // name, the formatted value, null, this panel as owner and the shared navigate
                // command.
                AdditionalParameters.Add(new NetInformationParameterViewModel(
                    Resources.NetInfoEditor_Lenght,
                    "Length",
                    NetInfo.NetName,
                    lengthFormatter.FormatValue(NetLength, MeasurementSystem),
                    null,
                    this,
                    NavigateToNetDetailsCommand));

                AdditionalParameters.Add(new NetInformationParameterViewModel(
                    Resources.NetInfoEditor_Delay,
                    "Delay",
                    NetInfo.NetName,
                    delayFormatter.FormatValue(Delay, MeasurementSystem),
                    null,
                    this,
                    NavigateToNetDetailsCommand));
            }
        }
    }
}
