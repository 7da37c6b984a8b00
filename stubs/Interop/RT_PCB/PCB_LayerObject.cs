// Stand-in for the host's layer object that IPCB_Board.LayerObject(int) returns: a layer with its name.
namespace RT_PCB
{
    public class PCB_LayerObject : PCB.V7_LayerBase
    {
        public PCB_LayerObject(Basic.TV7_Layer layer, string name) : base(layer)
        {
            Name = name;
        }

        public string Name { get; }

        public Basic.TV7_Layer V7_LayerID => Layer;
    }
}
