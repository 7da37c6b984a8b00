/*
 * Builds the net-information panel for a single differential pair during an interactive
 * length-tuning or diff-pair-routing process. A child DiffPairInfoViewModel supplies the pair's
 * name and class rows. When the process is diff-pair routing, this view model also builds two rows
 * that give the length and delay of the positive and negative nets. The constructor and Update
 * both refresh the child first and then rebuild those rows, and Update then notifies bindings of
 * every property. The navigate command that each row carries is enabled only in standalone display
 * mode.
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
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation
{
    /// <summary>
    /// Implements INetInformationParameterOwner and passes itself as the owner of each row it
    /// creates in UpdateAdditionalParameters.
    /// </summary>
    internal class DiffPairInformationInteractiveViewModel : PropertyViewModelBase<INetInformationDataObject>, INetInformationParameterOwner
    {
        private readonly PcbDelayValueConverter delayFormatter;
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private DiffPairInfoViewModel diffPairInfo;

        /// <summary>
        /// UpdateAdditionalParameters refills this same collection instance; the collection stays
        /// empty unless the first data object is a diff-pair routing process.
        /// </summary>
        public ObservableCollectionEx<NetInformationParameterViewModel> AdditionalParameters { get; } = new ObservableCollectionEx<NetInformationParameterViewModel>();

        public DiffPairInformationInteractiveViewModel(IReadOnlyList<INetInformationDataObject> dataObjects, PcbDelayValueConverter delayFormatter,
            LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            // Exactly one data object is required, because the rest of the class reads
            // FirstObjectUnchecked alone.
            if (dataObjects.Count != 1) throw new ArgumentException("PcbLengthTuningInteractiveProcessDataObject should be started only single");

            this.delayFormatter = delayFormatter;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;

            // Both additional rows share this command, and GetCanNavigate enables it only in
            // standalone display mode.
            NavigateToDiffPairCommand = new SimpleCommand(NavigateToDiffPair, GetCanNavigate);

            // DiffPairInfo must be created and updated before UpdateAdditionalParameters runs,
            // because the rows take their label from DiffPairInfo.DiffPairName.
            DiffPairInfo = new DiffPairInfoViewModel(dataObjects, propertiesSharedData);

            DiffPairInfo.UpdateState();
            UpdateAdditionalParameters();
        }

        public override string PropAutomationId => "DiffPairInformationInteractive";
        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        public override void ReleaseDataObjects()
        {
            // Releases the child view model's data objects before the ones held by this view
            // model's base.
            DiffPairInfo?.ReleaseDataObjectsBase();
            base.ReleaseDataObjectsBase();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Name;
            yield return Resources.NetInfoEditor_Class;

            // Adds the child's strings after the two header labels, so a search can also match
            // rows inside DiffPairInfo.
            foreach (var search in DiffPairInfo.GetSearchableStrings())
                yield return search;
        }

        protected override void OnSearchTextChanged()
        {
            // Passes the search text on so the child can apply it to its own rows.
            DiffPairInfo.SearchText = SearchText;
        }

        public override void Update()
        {
            DiffPairInfo.UpdateState();
            UpdateAdditionalParameters();
            // An empty property name tells bindings that every property changed, including
            // computed ones such as IsAdditionalParametersVisible.
            OnPropertyChanged(string.Empty);
        }

        #region Navigate To Diff Pair
        public ICommand NavigateToDiffPairCommand { get; }

        private bool GetCanNavigate() => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Standalone;

        /// <summary>
        /// Navigates using the board of the single data object and the class and pair names held by
        /// DiffPairInfo.
        /// </summary>
        private void NavigateToDiffPair() =>
            PcbHelper.NavigateToDiffPair(FirstObjectUnchecked.CurrentBoard, DiffPairInfo.DiffPairClassName, DiffPairInfo.DiffPairName,
                false);
        #endregion

        #region DiffPairInfoViewModel
        public DiffPairInfoViewModel DiffPairInfo
        {
            get => diffPairInfo;
            private set => Set(ref diffPairInfo, value);
        }
        #endregion

        /// <summary>
        /// Both filter flags are constant: filtering is always reported as disabled and off.
        /// </summary>
        public bool IsFilterDisabled => true;
        public bool IsFilterOff => false;

        #region Additional Parameters
        /// <summary>
        /// Checks only the first checked object, and gives false when there is none.
        /// </summary>
        public bool IsAdditionalParametersVisible => DataObjectsChecked.FirstOrDefault() is PcbDiffPairRoutingInteractiveProcessDataObject;

        protected override bool IsVisibleOverride()
        {
            // Each object must be available and be either a length-tuning process whose tuning has
            // started or a diff-pair routing process; with no objects, All returns true.
            return DataObjectsChecked.All(dataObject => dataObject.IsAvailable &&
                ((dataObject is PcbLengthTuningInteractiveProcessDataObject tuningDataObject && tuningDataObject.IsTuningStarted) 
                    || dataObject is PcbDiffPairRoutingInteractiveProcessDataObject));
        }

        private void UpdateAdditionalParameters()
        {
            // When the first object is not a routing process, the method returns and leaves
            // AdditionalParameters unchanged.
            if (!IsAdditionalParametersVisible) return;

            // The casts hold because the visibility check above confirmed the first object's type;
            // an unavailable object supplies -1 for both lengths and both delays.
            SmartNumericValue<long> positiveLength = new SmartNumericValue<long>(FirstObjectUnchecked.IsAvailable ? ((PcbDiffPairRoutingInteractiveProcessDataObject)FirstObjectUnchecked).PositiveNetLength : -1);
            SmartNumericValue<long> negativeLength = new SmartNumericValue<long>(FirstObjectUnchecked.IsAvailable ? ((PcbDiffPairRoutingInteractiveProcessDataObject)FirstObjectUnchecked).NegativeNetLength : -1);
            double positiveDelay = FirstObjectUnchecked.IsAvailable ? ((PcbDiffPairRoutingInteractiveProcessDataObject)FirstObjectUnchecked).PositiveNetDelay : -1.0;
            double negativeDelay = FirstObjectUnchecked.IsAvailable ? ((PcbDiffPairRoutingInteractiveProcessDataObject)FirstObjectUnchecked).NegativeNetDelay : -1.0;
            var measurementSystem = FirstObjectUnchecked.MeasurementSystem;

            // Change events are held back inside this block, so the clear and the two adds are not
            // each reported on their own.
            using (AdditionalParameters.DeclareSuppressChangeEventsBlock())
            {
                AdditionalParameters.Clear();

                // Each row gets two strings, the formatted positive value with " (P)" added and
                // the formatted negative value with " (N)" added.
                AdditionalParameters.Add(new NetInformationParameterViewModel(
                    Resources.NetInfoEditor_Lenght,
                    "Length",
                    DiffPairInfo.DiffPairName,
                    lengthFormatter.FormatValue(positiveLength, measurementSystem) + " (P)",
                    lengthFormatter.FormatValue(negativeLength, measurementSystem) + " (N)",
                    this,
                    NavigateToDiffPairCommand));

                AdditionalParameters.Add(new NetInformationParameterViewModel(
                    Resources.NetInfoEditor_Delay,
                    "Delay",
                    DiffPairInfo.DiffPairName,
                    delayFormatter.FormatValue(positiveDelay, measurementSystem) + " (P)",
                    delayFormatter.FormatValue(negativeDelay, measurementSystem) + " (N)",
                    this,
                    NavigateToDiffPairCommand));
            }
        }
        #endregion
    }
}
