using System.Collections.Generic;
using Basic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.AlternatePinFunctions
{
    /// <summary>
    /// The hover state of a component's pin names: where the painter last drew each pin name, and
    /// which pin's name the pointer is over. Both are dropped when the pins' functions change.
    /// </summary>
    public class AlternatePinFunctionHover : IAlternatePinFunctionHover
    {
        private readonly Dictionary<ISchPin, TCoordRect> pinNameRects = new Dictionary<ISchPin, TCoordRect>();
        private ISchPin hoveredPin;

        public void SetPinNameHoverRect(ISchPin pin, TCoordRect rect)
        {
            pinNameRects[pin] = rect;
        }

        public ISchPin GetPinWithHoveredPinName()
        {
            return hoveredPin;
        }

        public void ClearHoverCache()
        {
            pinNameRects.Clear();
            hoveredPin = null;
        }
    }
}
