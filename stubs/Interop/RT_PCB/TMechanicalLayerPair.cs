// Stand-in for the host's interop struct RT_PCB.TMechanicalLayerPair.
namespace RT_PCB
{
    public struct TMechanicalLayerPair
    {
        public Basic.TV7_Layer Layer1;
        public Basic.TV7_Layer Layer2;
    }
}
