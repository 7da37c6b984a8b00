// Stand-in for the host's interop class PCB.V7_LayerBase: a layer id.
namespace PCB
{
    public class V7_LayerBase
    {
        public V7_LayerBase(Basic.TV7_Layer layer)
        {
            Layer = layer;
        }

        public Basic.TV7_Layer Layer { get; }

        public uint ID => Layer.ID;

        public Basic.TV7_Layer Data => Layer;

        public static implicit operator Basic.TV7_Layer(V7_LayerBase layer) => layer.Layer;
    }
}
