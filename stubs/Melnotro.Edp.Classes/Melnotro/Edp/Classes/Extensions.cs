// Stand-in for the host's Melnotro.Edp.Classes.Extensions: a layer's display colour, which the stand-in host does not paint (black).
namespace Melnotro.Edp.Classes
{
    public static class Extensions
    {
        public static int LayerColor(this Basic.TV7_Layer layer) => 0;
    }
}
