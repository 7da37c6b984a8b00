using Melnotro.LayerStackManager.Integrations.Stackup;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Wrappers
{
    /// <summary>
    /// Wraps a stackup layer property of the layer stack manager for the panel.
    /// </summary>
    public class StackupLayerPropertyWrapper : IStackupLayerProperty
    {
        private readonly ILayerStackStackupProperty layerProperty;

        public StackupLayerPropertyWrapper(ILayerStackStackupProperty layerProperty)
        {
            this.layerProperty = layerProperty;
        }
    }
}
