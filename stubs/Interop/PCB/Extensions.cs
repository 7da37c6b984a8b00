// Stand-in for the host's interop helpers PCB.Extensions: a layer's display colour, which the stand-in host does not paint (black).
namespace PCB
{
    public static class Extensions
    {
        public static int LayerColor(this Basic.TV7_Layer layer) => 0;
    }
}
