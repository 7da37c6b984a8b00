/*
 * Shows the name and class of a differential pair for a selection of PCB accordion objects,
 * handing the rows and the search to a child DiffPairInfoViewModel. Update first invalidates the
 * loaded classes on the available primitive objects, then refreshes the child and notifies
 * bindings of every property. The panel is visible only when every object is an available
 * diff-pair accordion and the first one is not in custom-mask edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation
{
    internal class DiffPairInformationViewModel : PropertyViewModelBase<INetInformationDataObject>
    {
        private DiffPairInfoViewModel diffPairInfo;

        /// <summary>
        /// Unlike the interactive variant, this constructor accepts any number of data objects.
        /// </summary>
        public DiffPairInformationViewModel(IReadOnlyList<INetInformationDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            DiffPairInfo = new DiffPairInfoViewModel(dataObjects, propertiesSharedData);

            DiffPairInfo.UpdateState();
        }

        public override string PropAutomationId => "DiffPairInformation";
        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        public override void ReleaseDataObjects()
        {
            DiffPairInfo?.ReleaseDataObjectsBase();
            base.ReleaseDataObjectsBase();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.NetInfoEditor_Name;
            yield return Resources.NetInfoEditor_Class;

            foreach (var search in DiffPairInfo.GetSearchableStrings())
                yield return search;
        }

        protected override void OnSearchTextChanged()
        {
            DiffPairInfo.SearchText = SearchText;
        }

        #region DiffPairInfoViewModel
        public DiffPairInfoViewModel DiffPairInfo
        {
            get => diffPairInfo;
            private set => Set(ref diffPairInfo, value);
        }
        #endregion

        public override void Update()
        {
            // Invalidation comes before DiffPairInfo.UpdateState, so the refresh follows it;
            // objects that are not available are skipped.
            foreach (var primitive in DataObjectsUnchecked.OfType<PcbPrimitiveDataObject>().Where(primitive => primitive.IsAvailable))
                primitive.InvalidateLoadedClasses();

            DiffPairInfo.UpdateState();
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsVisibleOverride()
        {
            // The All type check comes before the casts to PcbAccordionDataObject, and only the
            // first object is tested for custom-mask edit mode.
            if (DataObjectsChecked.All(accordion => accordion.IsAvailable) &&
                DataObjectsChecked.All(accordion => accordion is PcbAccordionDataObject) &&
                !GetFromFirstObjectChecked(accordion => PcbHelper.IsCustomMaskInEditMode(((PcbAccordionDataObject)accordion).WrappedPcbObject, out _)) &&
                DataObjectsChecked.All(accordion => ((PcbAccordionDataObject)accordion).IsDiffPairAccordion))
            {
                return true;
            }

            return false;
        }
    }
}
