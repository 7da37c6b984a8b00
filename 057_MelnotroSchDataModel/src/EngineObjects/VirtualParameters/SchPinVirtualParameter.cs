using Melnotro.Sch.DataModel.EngineObjects.Utils;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.VirtualParameters
{
    /// <summary>
    /// Virtual parameter of a pin, placed a little beyond the pin's connecting end.
    /// </summary>
    public class SchPinVirtualParameter : SchVirtualParameter
    {
        /// <summary>
        /// Distance between the pin's end and the text.
        /// </summary>
        private const int PinEndGap = 200000;

        public SchPinVirtualParameter()
        {
            Init();
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return new SchPinVirtualParameter();
        }

        /// <summary>
        /// The pin's end is its location plus its length along +X, turned by its orientation.
        /// </summary>
        protected override TLocation GetDefaultLocation(ISch_BasicContainer container)
        {
            if (!(container is SchPin pin))
            {
                return (container as ISch_GraphicalObject)?.GetState_Location() ?? default;
            }
            TLocation hotSpot = pin.GetState_Location();
            TLocation end = new TLocation { X = hotSpot.X + pin.GetState_PinLength() + PinEndGap, Y = hotSpot.Y };
            return GeometryUtils.RotateLocation(hotSpot, pin.GetState_Orientation(), end);
        }
    }
}
