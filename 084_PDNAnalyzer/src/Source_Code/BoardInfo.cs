/*
 * Copies a board into plain objects: each net with its pin count, each component with its position
 * and pads as pins, and each physical layer. All three lists are filled in the constructor. A
 * shared helper walks the board's iterators, filtered to one object type.
 */
using System.Collections.Generic;
using PDNA.DataModel;
using RT_PCB;

namespace PDNAnalyzer
{
    /// <summary>
    /// The nets, components (with each component's pads as pins) and copper layers of a board, read once when a
    /// simulator is made for the board.
    /// </summary>
    public class BoardInfo
    {
        public BoardInfo(IPCB_Board board)
        {
            // The list properties are initialised before this body runs, so a null board still
            // leaves three empty lists rather than nulls.
            if (board == null)
            {
                return;
            }

            foreach (IPCB_Net net in Iterate<IPCB_Net>(board.BoardIterator_Create(), TObjectId.eNetObject))
            {
                Nets.Add(new NetObject(net.GetState_UniqueId(), net.GetState_Name()) { Connections = net.GetState_PinCount() });
            }

            foreach (IPCB_Component pcbComponent in Iterate<IPCB_Component>(board.BoardIterator_Create(), TObjectId.eComponentObject))
            {
                // The designator comes from the component's name text, the description from its
                // pattern, and the value from its comment text. A missing name or comment object
                // gives null.
                var component = new ComponentObject(pcbComponent.GetState_UniqueId(), pcbComponent.GetState_Name()?.GetState_Text(),
                    pcbComponent.GetState_Pattern(), pcbComponent.GetState_Comment()?.GetState_Text())
                {
                    X = pcbComponent.GetState_XLocation(),
                    Y = pcbComponent.GetState_YLocation()
                };
                // Pads come from the component's own group iterator, so only that component's pads
                // become its pins.
                foreach (IPCB_Pad pad in Iterate<IPCB_Pad>(pcbComponent.GroupIterator_Create(), TObjectId.ePadObject))
                {
                    // A pad with no net gets a null net name, and the pad name fills both
                    // Designator and Name.
                    component.Pins.Add(new PinObject(component, pad.GetState_Name(), pad.GetState_Net()?.GetState_Name(),
                        pad.GetState_DescriptorString(), pad.GetState_UniqueId(), pad.GetState_XLocation(), pad.GetState_YLocation())
                    {
                        Name = pad.GetState_Name()
                    });
                }

                Components.Add(component);
            }

            IPCB_LayerStack layerStack = board.GetState_LayerStack();
            // With no layer stack, the first layer is null and the loop is skipped. Otherwise the
            // loop walks the physical layers until Next returns null.
            for (IPCB_LayerObject layer = layerStack?.First(TLayerClassID.eLayerClass_Physical); layer != null;
                layer = layerStack.Next(TLayerClassID.eLayerClass_Physical, layer))
            {
                // The layer name fills both the displayed name and the layer info.
                Layers.Add(new LayerObject { DisplayedName = layer.GetState_LayerName(), Info = new LayerInfo { LayerName = layer.GetState_LayerName() }, LayerObj = layer });
            }
        }

        public List<NetObject> Nets { get; } = new List<NetObject>();

        public List<ComponentObject> Components { get; } = new List<ComponentObject>();

        public List<LayerObject> Layers { get; } = new List<LayerObject>();

        /// <summary>
        /// Runs lazily: the filter is added and the board walked only once the caller starts
        /// enumerating. A null iterator yields nothing, and objects of any other type are skipped.
        /// </summary>
        private static IEnumerable<T> Iterate<T>(IPCB_AbstractIterator iterator, TObjectId objectId) where T : class
        {
            if (iterator == null)
            {
                yield break;
            }

            iterator.AddFilter_ObjectSet(new TObjectSet(objectId));
            for (IPCB_Primitive primitive = iterator.FirstPCBObject(); primitive != null; primitive = iterator.NextPCBObject())
            {
                if (primitive is T item)
                {
                    yield return item;
                }
            }
        }
    }
}
