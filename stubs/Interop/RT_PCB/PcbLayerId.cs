// Stand-in for the host's interop enum RT_PCB.PcbLayerId: layer ids as TV7_Layer.ID holds them.
namespace RT_PCB
{
    public enum PcbLayerId : uint
    {
        TopLayer = Basic.TV7_Layer.eTopLayer,
        BottomLayer = Basic.TV7_Layer.eBottomLayer,
        MultiLayer = Basic.TV7_Layer.eMultiLayer
    }
}
