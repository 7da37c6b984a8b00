using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel
{
    /// <summary>
    /// Swaps objects read from a file for the board's own objects, so a loaded network refers to
    /// the nets, components and pins of the open board.
    /// </summary>
    public interface IPdnaObjectUpdateService
    {
        void UpdateNetObject(ref NetObject net);

        void UpdateComponentObject(ref ComponentObject component);

        void UpdatePinObject(ref PinObject pin);
    }

    /// <summary>
    /// Matches by unique ID first, then by name or designator; an object the board lacks stays as read.
    /// </summary>
    public class PdnaObjectUpdateService : IPdnaObjectUpdateService
    {
        private readonly IEnumerable<NetObject> nets;
        private readonly IEnumerable<ComponentObject> components;

        public PdnaObjectUpdateService(IEnumerable<NetObject> nets, IEnumerable<ComponentObject> components)
        {
            this.nets = nets;
            this.components = components;
        }

        public void UpdateNetObject(ref NetObject net)
        {
            string uniqueId = net.UniqueID, name = net.Name;
            net = nets.FirstOrDefault(x => !string.IsNullOrEmpty(uniqueId) && x.UniqueID == uniqueId)
                ?? nets.FirstOrDefault(x => x.Name == name) ?? net;
        }

        public void UpdateComponentObject(ref ComponentObject component)
        {
            component = FindComponent(component) ?? component;
        }

        public void UpdatePinObject(ref PinObject pin)
        {
            string designator = pin.Designator;
            ComponentObject component = pin.Component != null ? FindComponent(pin.Component) : null;
            pin = component?.Pins.FirstOrDefault(x => x.Designator == designator) ?? pin;
        }

        private ComponentObject FindComponent(ComponentObject component)
        {
            string uniqueId = component.UniqueID, designator = component.Designator;
            return components.FirstOrDefault(x => !string.IsNullOrEmpty(uniqueId) && x.UniqueID == uniqueId)
                ?? components.FirstOrDefault(x => x.Designator == designator);
        }
    }
}
