/*
 * Lists the layer stack regions that a single selected PCB bend uses, with one row view model per
 * region name. Rows are built once in the constructor from the bend's region names and its
 * selected bending line. Each row gets this view model as its parent, so it can call
 * UpdateStackRegion, which runs an edit through the shared update strategy as a domain method on
 * the bend. The view model also hands out its settings service and the bend's type name for
 * settings storage, and on release frees each row's COM object before the base release runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BendStackRegions;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BendStackRegionsViewModel : PropertyViewModelBase<PcbBendDataObject>, IStorageSettingsSource
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly ISettingsService settingsService;
        private readonly string dataObjectTypeName;

        public BendStackRegionsViewModel(IReadOnlyList<PcbBendDataObject> dataObjects, ISettingsService settingsService, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.settingsService = settingsService;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Run-time type name of the first object, for example "PcbBendDataObject" for that
            // exact class; GetStorageSettings returns it.
            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("Bend cannot be multiselected");
            }
            
            // Each row receives the region name, the bend's selected bending line and this view
            // model as its parent. The collection is filled only here, so Update refreshes
            // bindings but does not rebuild the rows.
            StackRegions.AddRange(FirstObjectUnchecked.GetLayerStackRegionNames().Select(name => new BendStackRegionViewModel(name, FirstObjectUnchecked?.GetSelectedBendingLine(), this)));
        }

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Column captions come first, then every region name in row order.
            yield return Resources.Bend_StackRegions;
            yield return Resources.Bend_RegionsUsed;
            yield return Resources.Bend_RegionsName;

            foreach (var item in StackRegions)
            {
                yield return item.Name;
            }
        }

        public override string PropAutomationId => nameof(StackRegions);

        public override void ReleaseDataObjects()
        {
            // The rows are released first, then the base release of the data objects runs.
            ReleaseComObjects();
            ReleaseDataObjectsBase();
        }

        public ObservableCollectionEx<BendStackRegionViewModel> StackRegions { get; } = new ObservableCollectionEx<BendStackRegionViewModel>();

        public void UpdateStackRegion(Action action)
        {
            // The action runs inside the bend's InvokeDomainMethod, and an empty property name is
            // passed because no single named property is being edited.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, bend => bend.InvokeDomainMethod(action), PropertyId, "");
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        private void ReleaseComObjects()
        {
            foreach (var item in StackRegions)
            {
                item.ReleaseComObject();
            }
        }
    }
}
