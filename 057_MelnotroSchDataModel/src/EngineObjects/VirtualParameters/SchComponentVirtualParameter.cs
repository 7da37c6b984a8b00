using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.EngineObjects.VirtualParameters
{
    /// <summary>
    /// Virtual parameter of a component, placed at the top left corner of the component's own
    /// bounds.
    /// </summary>
    public class SchComponentVirtualParameter : SchVirtualParameter
    {
        public SchComponentVirtualParameter()
        {
            Init();
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return new SchComponentVirtualParameter();
        }

        protected override TLocation GetDefaultLocation(ISch_BasicContainer container)
        {
            if (!(container is SchGraphicalObject component))
            {
                return default;
            }
            var bounds = component.GetState_OwnBoundingRectangle();
            return new TLocation { X = bounds.Left, Y = bounds.Top };
        }
    }
}
