/*
 * Numbered variant of the physical model view model. It prefixes its header with the model index
 * and tells the source whether it is the first model when the drawing is updated.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Rt_Schematic;
using System;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public class SchHarnessPhysicalModelViewModel : SchHarnessPhysicalModelViewModelBase
    {
        private readonly int modelIndex;

        public SchHarnessPhysicalModelViewModel(int modelIndex, SchPhysicalModelWrapper physicalModel, ISchPhysicalModelSource physicalModelSource)
            : base (physicalModel, physicalModelSource)
        {
            this.modelIndex = modelIndex;
        }

        [HiddenWhenPlacing]
        public string ModelHeader => $"{modelIndex}. {(this.PhysicalModel != null ? this.ViewName : Resources.PhysicalViewText)}";

        public override void NotifyPropertiesChanged()
        {
            // The header shows the view name, so it is raised with the other settings.
            OnPropertyChanged(nameof(ModelHeader));
            // The header is raised first, then the base class raises the view settings.
            base.NotifyPropertiesChanged();
        }

        protected override async Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter imageParameter, Action datamodelSetter)
        {
            // The second argument is true only for model index 1, and no associated part is
            // passed.
            return await this.PhysicalModelSource.UpdatePhysicalModel(imageParameter, this.modelIndex == 1, null, datamodelSetter);
        }
    }
}
