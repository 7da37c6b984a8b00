/*
 * A view model that shows how power object original names map to new names for its data objects.
 * The constructor copies DataObject.PowerObjectsNameMaps into an observable collection, so
 * DataObject must be non-null at that point. Update asks the data object to invalidate its maps
 * and rebuilds the collection. It then signals a change to all properties so bindings pick up the
 * new collection instance.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    internal class PowerObjectNameMappingViewModel : SchPropertyViewModelBase<IPowerObjectNameMappingDataObject>
    {
        private readonly SchPropertiesSharedData propertiesSharedData;

        public PowerObjectNameMappingViewModel(IReadOnlyList<IPowerObjectNameMappingDataObject> dataObjects,
            SchPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            // This is a snapshot, so later changes in the data object appear only after Update.
            PowerObjectsNameMaps = new ObservableCollectionEx<SchPowerObjectNameMap>(DataObject.PowerObjectsNameMaps);
        }

        public ObservableCollectionEx<SchPowerObjectNameMap> PowerObjectsNameMaps { get; private set;}

        public override string Name => "Power Objects Mapping";

        public override void Update()
        {
            if (DataObject is not null)
            {
                DataObject.InvalidatePowerObjectsNameMaps();
                PowerObjectsNameMaps = new ObservableCollectionEx<SchPowerObjectNameMap>(DataObject.PowerObjectsNameMaps);
            }

            // Raised even when DataObject is null, in which case the previous collection stays.
            OnPropertyChanged(string.Empty);
        }


        protected override IEnumerable<string> GetSearchableStrings()
        {

            // Lists all original names first, then all new names.
            return PowerObjectsNameMaps.Select(item => item.OriginalName).Concat(PowerObjectsNameMaps.Select(item => item.NewName));
        }

        public override string PropAutomationId => "PowerObjectNameMapping";

        public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }
    }
}
