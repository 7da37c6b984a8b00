/*
 * A layer property with its own display name, automation id and analytics string, shown for
 * keepout objects. It is visible only when every checked data object is an IKeepoutDataObject with
 * Keepout set to true.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RestrictedLayerViewModel
        : LayerViewModel
    {
        public RestrictedLayerViewModel(IReadOnlyList<ILayerLocatedDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects, propertiesSharedData)
        {
        }

        public override string Name => Resources.RestrictedForLayer;

        public override string PropAutomationId => "RestrictedForLayer";

        protected override bool IsVisibleOverride()
        {
            // All returns true for an empty sequence, so an empty checked list leaves the property
            // visible.
            return DataObjectsChecked.All(p => p is IKeepoutDataObject { Keepout: true });
        }

        protected override string AnalyticsString => "RestrictedOnLayer";
    }
}
