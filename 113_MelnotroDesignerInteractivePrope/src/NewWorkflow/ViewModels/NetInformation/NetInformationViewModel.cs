/*
 * Shows net information for one or more selected PCB primitives by combining three child view
 * models (net, diff pair and signal) built over the same data objects. An optional
 * additional-information view model comes from a factory only when no fill, polygon pour, region
 * or split plane object is selected. UpdateState refreshes the three children first, then passes
 * NetInfo's net name, class name and same-net flag to the additional view model. Update
 * invalidates each object's loaded classes before refreshing. Search text goes to the three
 * children only, while searchable strings are gathered from all four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation
{
    
    internal class NetInformationViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>
    {
        private readonly AdditionalNetInformationViewModelFactory additionalNetInformationViewModelFactory;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        private AdditionalNetInformationViewModel? additionalNetInformationViewModel;
        private NetInfoViewModel? netInfo;
        private DiffPairInfoViewModel? diffPairInfo;
        private SignalInfoViewModel? signalInfo;


        public NetInformationViewModel(
            IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
            AdditionalNetInformationViewModelFactory additionalNetInformationViewModelFactory,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.additionalNetInformationViewModelFactory = additionalNetInformationViewModelFactory;
            this.propertiesSharedData = propertiesSharedData;

            // All three children share the same data object list and the same shared panel data.
            NetInfo = new NetInfoViewModel(dataObjects, propertiesSharedData);
            DiffPairInfo = new DiffPairInfoViewModel(dataObjects, propertiesSharedData);
            SignalInfo = new SignalInfoViewModel(dataObjects, propertiesSharedData);

            // The additional view model is set up before UpdateState, because UpdateState only
            // feeds it when it exists.
            SetupAdditionalInformation();
            UpdateState();
        }


        public override string PropAutomationId => "NetInformation";
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();


        /// <summary>
        /// Hidden if any object is an accordion diff pair, if the first object's custom mask is in
        /// edit mode, or if any object is a polygon, split or cutout region.
        /// </summary>
        protected override bool IsVisibleOverride()
        {
            return !PcbHelper.IsAnyAccordionDiffPair(DataObjectsChecked) &&
                   !GetFromFirstObjectChecked(f =>
                   {
                       return PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject, out _);
                   }) &&
                   !PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_Polygon) &&
                   !PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_Split) &&
                   !PcbHelper.IsAnyRegionOfKind(DataObjectsChecked, TRegionKind.eRegionKind_Cutout);
        }

        public NetInfoViewModel? NetInfo
        {
            get => netInfo;
            private set => SetProperty(ref netInfo, value);
        }

        public DiffPairInfoViewModel? DiffPairInfo
        {
            get => diffPairInfo;
            private set => SetProperty(ref diffPairInfo, value);
        }

        public SignalInfoViewModel? SignalInfo
        {
            get => signalInfo;
            private set => SetProperty(ref signalInfo, value);
        }

        public AdditionalNetInformationViewModel? AdditionalNetInformationViewModel
        {
            get => additionalNetInformationViewModel;
            private set => SetProperty(ref additionalNetInformationViewModel, value);
        }


        /// <summary>
        /// Each child releases its data objects before the base releases this panel's own.
        /// </summary>
        public override void ReleaseDataObjects()
        {
            NetInfo?.ReleaseDataObjectsBase();
            DiffPairInfo?.ReleaseDataObjectsBase();
            SignalInfo?.ReleaseDataObjectsBase();
            AdditionalNetInformationViewModel?.ReleaseDataObjectsBase();

            base.ReleaseDataObjectsBase();
        }

        public override void Update()
        {
            foreach (PcbPrimitiveDataObject dataObject in DataObjectsUnchecked)
            {
                // Loaded classes are invalidated on every object before UpdateState, so the
                // children refresh after the invalidation.
                dataObject.InvalidateLoadedClasses();
            }

            UpdateState();

            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Name;
            yield return Resources.NetInfoEditor_Class;

            foreach (string searchableString in NetInfo.GetSearchableStrings())
            {
                yield return searchableString;
            }

            foreach (string searchableString in DiffPairInfo.GetSearchableStrings())
            {
                yield return searchableString;
            }

            foreach (string searchableString in SignalInfo.GetSearchableStrings())
            {
                yield return searchableString;
            }

            // Null when the selection holds region-type objects, and then it adds no strings.
            if (AdditionalNetInformationViewModel is not null)
            {
                foreach (string searchableString in AdditionalNetInformationViewModel.GetSearchableStrings())
                {
                    yield return searchableString;
                }
            }
        }

        /// <summary>
        /// The additional view model does not receive the search text.
        /// </summary>
        protected override void OnSearchTextChanged()
        {
            NetInfo.SearchText = SearchText;
            DiffPairInfo.SearchText = SearchText;
            SignalInfo.SearchText = SearchText;
        }

        private void UpdateState()
        {
            NetInfo.UpdateState();
            DiffPairInfo.UpdateState();
            SignalInfo.UpdateState();

            if (AdditionalNetInformationViewModel is not null)
            {
                // This runs after NetInfo.UpdateState, so it receives the net name, class and
                // same-net flag just refreshed.
                AdditionalNetInformationViewModel.Update(NetInfo.NetName, NetInfo.NetClassName, NetInfo.AllDataObjectsHaveSameNet);
            }
        }

        private void SetupAdditionalInformation()
        {
            // For example, a selection of a track and a fill makes this true, and no additional
            // view model is created.
            bool HasRegionDataObject = DataObjectsUnchecked.Any(o =>
                o is PcbFillDataObject or
                    PcbPolygonPourDataObject or
                    PcbRegionDataObject or
                    PcbSplitPlaneDataObject);

            // The factory receives this panel as owner, along with the data objects and the shared
            // data.
            AdditionalNetInformationViewModel = !HasRegionDataObject
                ? additionalNetInformationViewModelFactory.Create(this, DataObjectsUnchecked, propertiesSharedData)
                : null;
        }
    }
}
